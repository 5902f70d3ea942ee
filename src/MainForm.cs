/*
 * Hosts the automat board (automatView) and drives it from the menu, the toolbar and
 * drag-and-drop. A Manager is bound to the same board and shares its history; it handles undo,
 * redo, settings and file and image I/O. Most commands call Stop first and do their work. They
 * then either refresh the UI through SetGenerationsNumber, SetButtons and SetStatus, or hand back
 * to automatView.Continue when the user declines. Loading and saving run on BackgroundWorkers
 * while a modal FormOpenSaveSettings window is shown, and each worker's completed handler closes
 * that window and applies the result. The fields _filename and _fileSaved track the current
 * document and feed both the title bar and AutomatChanged, which decides when to ask before
 * discarding or closing.
 */
#region Using directives

using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using AutomatGenerator.Properties;

#endregion

namespace AutomatGenerator {

    public class MainForm : Form {
    
        #region Constants
        public const int ComboBoxCellsDropDownHeight = 172;
        public const int ComboBoxCellsDropDownWidth = 200;
        public const int ComboBoxCellsItemHeight = 34;

        /// <summary>
        /// Help file expected next to the executable. The Help menu checks that it exists before
        /// opening it, while the constructor hands the same path to the F1 HelpProvider without
        /// that check.
        /// </summary>
        public static string HelpFileName = Path.Combine(Application.StartupPath, "AutomatGenerator_help.chm");

        /// <summary>
        /// Minimum time the open/save progress window stays up, in seconds. After a fast load or
        /// save, the workers sleep off the rest of it.
        /// </summary>
        private const float MinSecondsOpenSaveDialog = 1.5F;
        /// <summary>
        /// Width and height the form keeps free around the board; MainForm_SizeChanged subtracts
        /// them from the form size.
        /// </summary>
        private const byte PanelOfAutomatGeneratorMarginLeft = 40;
        private const byte PanelOfAutomatGeneratorMarginTop = 115;
        #endregion

        #region Variables and Properties
        /// <summary>
        /// File to open once the form has loaded, set by the caller before the form is shown. Left
        /// empty, startup opens nothing.
        /// </summary>
        public string SelectedFile = "";

        /// <summary>
        /// Bound to automatView in the constructor. It performs undo, redo, to-start, to-end and
        /// the file and image I/O, and its History object is the one the board records into.
        /// </summary>
        private Manager _manager = new Manager();

        /// <summary>
        /// Shared by automat saves and image export, so SetFileSaveFileDialog or
        /// SetImageSaveFileDialog must run before each ShowDialog to reset the folder, title,
        /// default name and filter.
        /// </summary>
        private SaveFileDialog _saveFileDialog = new SaveFileDialog();
        private OpenFileDialog _openFileDialog = new OpenFileDialog();
        /// <summary>
        /// Progress window shared by open and save and created on first use; its Type is set before
        /// each use to pick open or save mode.
        /// </summary>
        private FormOpenSaveSettings _openForm;

        /// <summary>
        /// Open and save each have their own worker; the constructor wires their DoWork and
        /// RunWorkerCompleted handlers.
        /// </summary>
        private BackgroundWorker _bgWorkerOpenFile = new BackgroundWorker();
        private BackgroundWorker _bgWorkerSaveFile = new BackgroundWorker();
        /// <summary>
        /// Set only by SaveAs just before a save starts. The save completion handler then stores
        /// the dialog's folder and clears the flag again.
        /// </summary>
        private bool _saveAsFile = false;

        /// <summary>
        /// Full path of the current automat file, empty for a new or never-saved automat; it drives
        /// the title and AutomatChanged.
        /// </summary>
        private string _filename = "";

        /// <summary>
        /// Cleared by every StateChanged call; set true again only by a successful open or by a
        /// successful save with signalizeSave true.
        /// </summary>
        private bool _fileSaved = true;
        #endregion

        /// <summary>
        /// Export formats; saveAsImageToolStripMenuItem_Click maps the image dialog's filter index
        /// onto them.
        /// </summary>
        public enum ImageFormat {
            Svg,
            Png,
            Jpeg
        }

        #region Initialization of form

        public MainForm() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // background worker plocha - otevírání souboru
            _bgWorkerOpenFile.DoWork += new DoWorkEventHandler(_bgWorkerOpenFile_DoWork);
            _bgWorkerOpenFile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgWorkerOpenFile_RunWorkerCompleted);
            // background worker plocha - ukládání souboru
            _bgWorkerSaveFile.DoWork += new DoWorkEventHandler(_bgWorkerSaveFile_DoWork);
            _bgWorkerSaveFile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgWorkerSaveFile_RunWorkerCompleted);

            // propojení manageru a plochy
            _manager.Automat = automatView;
            // Board and manager share one History object, so SetButtons can read CanUndo/CanRedo
            // through _manager. This link must exist before SetButtons runs at the end of the
            // constructor.
            automatView.History = _manager.History;

            // Fills the current-cell combo box from the board's cell types.
            SetTypesOfCellComboBox();

            InitializeOpenFileDialog();

            // nastavení nápovědy na kartě
            helpProvider.HelpNamespace = MainForm.HelpFileName;

            // nastavení stavových lišt a tlačítek
            SetStatus();
            SetButtons();
        }

        /// <summary>
        /// Událost, která nastane při načtení okna (do paměti).
        /// Zde se na začátku načítá automat ze souboru.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e) {
            // The form has scaled the board by now, so it is sized again to end above the status bar.
            MainForm_SizeChanged(this, EventArgs.Empty);
            // The start-up file is opened only after the board has been resized; OpenFile blocks
            // in its modal progress window until loading finishes.
            if (!string.IsNullOrEmpty(SelectedFile)) {
                OpenFile(SelectedFile);
            }
        }

        /// <summary>
        /// Událost, která nastane při změně velikosti okna.
        /// Podle toho aby se aktualizovala velikost plochy na kartě.
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e) {
            // Example: a form 855 by 688 pixels gives a board of 815 by 573 pixels.
            int width = this.Width - PanelOfAutomatGeneratorMarginLeft;
            int height = this.Height - PanelOfAutomatGeneratorMarginTop;

            automatView.Size = new Size(width, height);
        }
        #endregion

        #region Form - Drag'n'Drop files

        private void MainForm_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                // Only file drops are accepted; any other dragged data gets no drop effect.
                e.Effect = DragDropEffects.Copy;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                // přetáhne se pouze jeden soubor - otevírá se pouze první,
                // ostatní se ignorují
                Stop();
                // Unsaved changes need a Yes before being replaced. Answering No resumes the board
                // and ignores the drop.
                if (AutomatChanged()) {
                    if (ShowOverwriteAutomatMessage() == false) {
                        automatView.Continue();
                        return;
                    }
                }

                OpenFile(files[0]);
            }
        }
        #endregion

        /// <summary>
        /// Událost, která nastane při uzavírání aplikace.
        /// Pokud byla provedena nějaká změna v automatu, zeptá se,
        /// jestli chce uživatel automat uložit.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            // The board is stopped before the question appears, and an automat that AutomatChanged
            // reports as unchanged closes without asking.
            Stop();
            if (AutomatChanged() == false)
                return;

            DialogResult dr = MessageBox.Show("Chcete uložit automat?", "Uložení automatu",
                                              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk,
                                              MessageBoxDefaultButton.Button1);
            // Yes saves, and the save has finished when SaveFile returns. This close goes on only
            // if the automat no longer counts as changed, so a failed or cancelled save keeps the
            // window open.
            if (dr == DialogResult.Yes) {
                SaveFile();
                e.Cancel = AutomatChanged();
            } else
                if (dr == DialogResult.Cancel) {
                    // Cancel keeps the window open and resumes the board; No falls through and
                    // lets the form close without saving.
                    automatView.Continue();
                    e.Cancel = true;
                }
        }

        #region Initialization methods

        /// <summary>
        /// Set types of cell to combobox of current cell.
        /// </summary>
        private void SetTypesOfCellComboBox() {
            // The combo box takes the board's cell-type collection directly. This runs again after
            // New, a successful open and a settings change, so the list follows the current types.
            toolStripComboBoxCurrentCell.Cells = automatView.Cells;
        }

        /// <summary>
        /// Initializes open file dialog.
        /// </summary>
        private void InitializeOpenFileDialog() {
            // RestoreDirectory resets the process's current directory after the dialog closes. The
            // starting folder itself comes from SetOpenFileDialogDirectory before each showing.
            _openFileDialog.RestoreDirectory = true;
            _openFileDialog.DefaultExt = ".xml";
            _openFileDialog.FileName = "AutomatGenerator";
            _openFileDialog.Filter = "AutomatGenerator soubor (*.atg)|*.atg";
        }
        #endregion

        /// <summary>
        /// Set generation number to toolstrip.
        /// </summary>
        private void SetGenerationsNumber() {
            toolStripLabelGenerationsCount.Text = automatView.Generation.ToString();
        }

        /// <summary>
        /// If state was changed, set that file was changed (not saved).
        /// If filename is not empty, set title with asterisk (*).
        /// </summary>
        private void StateChanged() {
            // Runs for every board StateChanged event and for every current-cell selection with
            // index 0 or more, so picking a cell alone marks the file unsaved.
            _fileSaved = false;
            SetTitle();
        }

        /// <summary>
        /// Sets title of form.
        /// </summary>
        private void SetTitle() {
            // Example: an unsaved automat whose path ends in life.atg gives "AutomatGenerator -
            // life.atg*". With no filename the bare name is shown and no asterisk appears,
            // whatever _fileSaved holds.
            this.Text = "AutomatGenerator";

            if (!String.IsNullOrEmpty(_filename)) {
                this.Text += " - " + Path.GetFileName(_filename);
                if (_fileSaved == false) this.Text += "*";
            }
        }

        #region Status strip methods

        /// <summary>
        /// Set state (Pause/Run).
        /// </summary>
        private void SetStatus() {
            // TimerEnabled alone picks running or paused. The transient stopping text is written
            // by automatView_AutomatIsStopping and replaced here once AutomatStopped arrives.
            if (automatView.TimerEnabled) {
                toolStripStatusLabelStateContent.Text = "běží";
            } else {
                toolStripStatusLabelStateContent.Text = "pozastaven";
            }
        }
        #endregion

        #region Buttons methods

        /// <summary>
        /// Set buttons (Undo, Redo ...).
        /// </summary>
        private void SetButtons() {
            // buttons Start/Stop
            if (automatView.TimerEnabled == true) {
                // Start and Stop are enabled as opposites in both the menu and the toolbar, so
                // exactly one of them is clickable at any time.
                startToolStripMenuItem.Enabled = false;
                stopToolStripMenuItem.Enabled = true;
                toolStripButtonStart.Enabled = false;
                toolStripButtonStop.Enabled = true;
            } else {
                startToolStripMenuItem.Enabled = true;
                stopToolStripMenuItem.Enabled = false;
                toolStripButtonStart.Enabled = true;
                toolStripButtonStop.Enabled = false;
            }

            // buttons Undo
            if (_manager.History.CanUndo == true) {
                undoToolStripMenuItem.Enabled = true;
                toolStripButtonUndo.Enabled = true;
            } else {
                undoToolStripMenuItem.Enabled = false;
                toolStripButtonUndo.Enabled = false;
            }

            // buttons ToStart
            if (_manager.CanToStart() == true) {
                // To-start exists only as a menu item, and its state comes from the manager's
                // CanToStart rather than from the history.
                toStartToolStripMenuItem.Enabled = true;
            } else {
                toStartToolStripMenuItem.Enabled = false;
            }

            // buttons Redo
            if (_manager.History.CanRedo == true) {
                redoToolStripMenuItem.Enabled = true;
                // To-end is enabled under the same CanRedo condition as Redo.
                toEndToolStripMenuItem.Enabled = true;
                toolStripButtonRedo.Enabled = true;
            } else {
                redoToolStripMenuItem.Enabled = false;
                toEndToolStripMenuItem.Enabled = false;
                toolStripButtonRedo.Enabled = false;
            }

            // button Reset
            if (automatView.Generation == 0 && automatView.IsEmpty == true) {
                // Reset stays disabled only while the board is empty and at generation 0; a
                // generation above 0 or any content enables it.
                resetToolStripMenuItem.Enabled = false;
                toolStripButtonReset.Enabled = false;
            } else {
                resetToolStripMenuItem.Enabled = true;
                toolStripButtonReset.Enabled = true;
            }
        }
        #endregion

        /// <summary>
        /// Checks if automat was changed.
        /// </summary>
        /// <returns>true if automat was changed, false if automat wasn't changed</returns>
        private bool AutomatChanged() {
            // An empty board never counts as changed, so New skips its question, and open, drop
            // and close skip theirs too.
            if (automatView.IsEmpty)
                return false;
            // A named file counts as unchanged only while _fileSaved is true. A non-empty automat
            // with no filename always counts as changed, even right after New.
            if (!String.IsNullOrEmpty(_filename) && _fileSaved == true)
                return false;
            return true;
        }

        #region Main menu and toolstrip items events - File menu
        /// <summary>
        /// Handles opening of file.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e) {
            ShowOpenFileDialog();
        }

        /// <summary>
        /// Handles new item press on the main menu (ShortCut: Ctrl-N).
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e) {
            New();
        }

        /// <summary>
        /// Handles save option on the file.
        /// If filename is empty, a save dialog shows.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e) {
            Save();
        }

        /// <summary>
        /// Handles exit button on the file. 
        /// After exit, a window form's closing event is raised, which asks
        /// the user to save his changes when there were any.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Saves under a name picked in the dialog. With signalizeSave false the file is written,
        /// but _filename, _fileSaved and the title keep their values. Continue runs only after
        /// SaveToFile has returned, which is after the modal progress window has closed.
        /// </summary>
        public void SaveAs(bool signalizeSave) {
            Stop();
            SetFileSaveFileDialog();
            if (_saveFileDialog.ShowDialog() == DialogResult.OK) {
                // Marks this save so that the completion handler stores the chosen folder.
                _saveAsFile = true;
                SaveToFile(_saveFileDialog.FileName, signalizeSave);
            }
            automatView.Continue();
        }

        /// <summary>
        /// Shows a save dialog with extension .atg (file AutomatGenerator).
        /// </summary>
        private void saveAsFileToolStripMenuItem_Click(object sender, EventArgs e) {
            // Passing true makes the newly saved file the current document.
            SaveAs(true);
        }

        /// <summary>
        /// Shows a save dialog for an image (PNG, SVG or JPEG).
        /// </summary>
        private void saveAsImageToolStripMenuItem_Click(object sender, EventArgs e) {
            // The board stays stopped while the image dialog is open and resumes after the export
            // or the cancel.
            Stop();
            SetImageSaveFileDialog();
            if (_saveFileDialog.ShowDialog() == DialogResult.OK) {

                ImageFormat imageFormat;
                // obrázek bude ukládán se stejným názvem jako soubor, ale bude mít
                // název přípony jako v _saveFileDialog.FilterIndex
                switch (_saveFileDialog.FilterIndex) {
                    // FilterIndex is 1-based and follows the filter order in
                    // SetImageSaveFileDialog: 1 PNG, 2 SVG, 3 JPEG. Any other index falls back to
                    // PNG.
                    case 1: imageFormat = ImageFormat.Png; break;
                    case 2: imageFormat = ImageFormat.Svg; break;
                    case 3: imageFormat = ImageFormat.Jpeg; break;
                    default:
                        imageFormat = ImageFormat.Png;
                        break;
                }

                // A false result from the manager only shows a warning, and the image folder is
                // remembered either way.
                bool result = _manager.SaveAutomatToImage(_saveFileDialog.FileName, imageFormat);
                if (result == false) {
                    MessageBox.Show("Obrázek nebylo možné uložit.", "Chyba při ukládání obrázku",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                SaveImageSaveFileDialogDirectory();
            }
            automatView.Continue();
        }
        #endregion

        #region Main menu and toolstrip items events - Edit menu
        /// <summary>
        /// Zahájí provádění generace...
        /// </summary>
        private void startToolStripMenuItem_Click(object sender, EventArgs e) {
            Run();
        }

        /// <summary>
        /// Zastaví provádění generace...
        /// </summary>
        private void stopToolStripMenuItem_Click(object sender, EventArgs e) {
            StopAutomat();
        }

        /// <summary>
        /// Automat undo
        /// </summary>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e) {
            Undo();
        }

        /// <summary>
        /// Automat redo
        /// </summary>
        private void redoToolStripMenuItem_Click(object sender, EventArgs e) {
            Redo();
        }

        /// <summary>
        /// Automat to start
        /// </summary>
        private void toStartToolStripMenuItem_Click(object sender, EventArgs e) {
            // The board is stopped before jumping in the history. The generation label and buttons
            // are then refreshed from the new position, and the board stays stopped.
            Stop();
            _manager.ToStart(); // přechod do úplného začátku
            SetGenerationsNumber();
            SetButtons();
        }

        /// <summary>
        /// Automat to end
        /// </summary>
        private void toEndToolStripMenuItem_Click(object sender, EventArgs e) {
            Stop();
            _manager.ToEnd();
            SetGenerationsNumber();
            SetButtons();
        }

        /// <summary>
        /// Automat reset
        /// </summary>
        private void resetToolStripMenuItem_Click(object sender, EventArgs e) {
            Reset();
        }
        #endregion

        #region Main menu and toolstrip items events - Tools menu
        /// <summary>
        /// Zobrazí dialog pro nastavení hodnot v AutomatGenerator.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e) {
            ShowSettings();
        }
        #endregion

        #region Main menu and toolstrip items events - Help menu
        /// <summary>
        /// Zobrazí nápovědu k programu jako soubor chm.
        /// </summary>
        private void contentsToolStripMenuItem_Click(object sender, EventArgs e) {
            // Help.ShowHelp is reached only when the .chm file exists; otherwise a warning shows
            // the full path that was looked for.
            if (File.Exists(HelpFileName)) {
                Help.ShowHelp(this, MainForm.HelpFileName);
            } else {
                MessageBox.Show("Soubor nápovědy " + HelpFileName + " nebyl nalezen.",
                    "Nápověda nenalezena", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Zobrazí o aplikaci - okno AboutBox se zobrazí jako dialog.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            // The about box is disposed as soon as its modal dialog closes.
            using (AboutBox aboutBox = new AboutBox()) {
                aboutBox.ShowDialog();
            }
        }
        #endregion

        #region Toolstrip buttons events
        /// <summary>
        /// Handles new button on the toolstrip.
        /// </summary>
        private void toolStripButtonNew_Click(object sender, EventArgs e) {
            New();
        }

        /// <summary>
        /// Handles open button on the toolstrip.
        /// </summary>
        private void toolStripButtonOpen_Click(object sender, EventArgs e) {
            ShowOpenFileDialog();
        }

        /// <summary>
        /// Handles save button on the toolstrip.
        /// If file is empty (a new document), a save dialog shows.
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e) {
            Save();
        }

        /// <summary>
        /// Zahájí provádění generace...
        /// </summary>
        private void toolStripButtonStart_Click(object sender, EventArgs e) {
            Run();
        }

        /// <summary>
        /// Zastaví provádění generace...
        /// </summary>
        private void toolStripButtonStop_Click(object sender, EventArgs e) {
            StopAutomat();
        }

        /// <summary>
        /// Automat undo
        /// </summary>
        private void toolStripButtonUndo_Click(object sender, EventArgs e) {
            Undo();
        }

        /// <summary>
        /// Automat redo
        /// </summary>
        private void toolStripButtonRedo_Click(object sender, EventArgs e) {
            Redo();
        }

        /// <summary>
        /// Automat reset
        /// </summary>
        private void toolStripButtonReset_Click(object sender, EventArgs e) {
            Reset();
        }

        /// <summary>
        /// Zobrazí dialog pro nastavení hodnot v AutomatGenerator.
        /// </summary>
        private void toolStripButtonSettings_Click(object sender, EventArgs e) {
            ShowSettings();
        }
        #endregion

        #region Combobox current cell events
        /// <summary>
        /// Událost, která nastane při změně hodnoty komba AktualniBunka v toolstripu.
        /// Na plochu je nastavena aktuální buňka.
        /// </summary>
        private void toolStripComboBoxCurrentCell_SelectedIndexChanged(object sender, EventArgs e) {
            // Index -1 comes from clearing the selection, either in automatView_CurrentCellRemoved
            // or after a failed IndexOf in ShowSettings. It leaves the board's current cell and
            // the saved flag untouched.
            if (toolStripComboBoxCurrentCell.SelectedIndex < 0) return;

            Cell currentCell = toolStripComboBoxCurrentCell.SelectedItem as Cell;
            automatView.CurrentCell = currentCell;
            StateChanged();
        }
        #endregion

        #region New automat methods
        /// <summary>
        /// Show new automat. When a automat was changed, question if user want make new automat shows.
        /// </summary>
        private void New() {
            // An empty board is replaced without asking. Otherwise the confirmation's default
            // button is No, so Enter keeps the automat.
            Stop();
            bool dataCorrect = false;
            // pokud je plocha prázdná, nebo je prázdná štvercová mříž buněk, tak jí ignoruje
            if (automatView.IsEmpty) {
                dataCorrect = true;
            } else {
                // zeptá se jestli chce opravdu vymazat všechny buňky, pravidla a nastavení a potvrdí jeho souhlas
                if (MessageBox.Show("Všechny buňky, pravidla a nastavení budou vymazána. Chcete pokračovat?", "Nový automat",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2)
                    == DialogResult.Yes) {
                    dataCorrect = true;
                }
            }

            // jestliže je dašen souhlas uživatele, provede vyžadovanou akci
            if (dataCorrect == true) {
                // Runs only after confirmation or on an empty board. _filename is cleared so the
                // title drops the file name, while _fileSaved is left as it was.
                automatView.New();
                _filename = "";

                // změnění typů buněk v comboboxu
                SetTypesOfCellComboBox();

                SetGenerationsNumber();
                SetButtons();
                SetStatus();
                SetTitle();
            } else {
                // Declining leaves the board as it was and resumes it through Continue.
                automatView.Continue();
            }
        }
        #endregion

        #region Open file methods
        /// <summary>
        /// Every exit path either opens a file or calls Continue; OpenFile itself never calls
        /// Continue.
        /// </summary>
        private void ShowOpenFileDialog() {
            Stop();
            if (AutomatChanged()) {
                if (ShowOverwriteAutomatMessage() == false) {
                    automatView.Continue();
                    return;
                }
            }

            // The starting folder is read from the settings each time, so a folder deleted since
            // its last use falls back to the Personal folder.
            SetOpenFileDialogDirectory();
            if (_openFileDialog.ShowDialog() == DialogResult.OK) {
                OpenFile(_openFileDialog.FileName);
            } else
                automatView.Continue();
        }

        /// <summary>
        /// Returns true only for Yes. The default button is No, so Enter keeps the current automat.
        /// </summary>
        private bool ShowOverwriteAutomatMessage() {
            if (MessageBox.Show("Chcete opravdu zrušit změny v tomto automatu a otevřít soubor?", "Otevřít soubor",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                    == DialogResult.Yes) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens a file.
        /// </summary>
        private void OpenFile(string filename) {
            // Created once and reused by every later open and save.
            if (_openForm == null)
                _openForm = new FormOpenSaveSettings();

            _openForm.Type = FormStateDialogType.Open;
            // The worker starts before the modal window opens. ShowDialog then blocks until
            // _bgWorkerOpenFile_RunWorkerCompleted closes the window, so OpenFile returns only
            // after the load result has been applied.
            _bgWorkerOpenFile.RunWorkerAsync(filename);
            _openForm.ShowDialog(this);
        }

        void _bgWorkerOpenFile_DoWork(object sender, DoWorkEventArgs e) {
            // načte automat ze souboru
            int cellIndex = 0;
            string filename = (string)e.Argument;
            DateTime start = DateTime.Now;
            // Runs on the worker thread while the UI thread sits in the modal progress window.
            bool result = _manager.LoadAutomatFromFile(filename, ref cellIndex);
            DateTime end = DateTime.Now;
            // aby byl dialog FormOpenSaveSettings vidět, než se zavře
            TimeSpan diff = end - start;
            // diff.Seconds is only the whole-second part of the elapsed time. A 0.4 s load gives 0
            // and sleeps 1500 ms, a 1.2 s load gives 1 and sleeps 500 ms, and a load of 2 s or
            // more does not sleep.
            if (diff.Seconds < MinSecondsOpenSaveDialog) {
                Thread.Sleep(Convert.ToInt32((MinSecondsOpenSaveDialog - diff.Seconds) * 1000));

            }
            // Packed as bool, int, string; the completed handler unpacks the array in this same
            // order.
            e.Result = new object[] { result, cellIndex, filename };
        }

        void _bgWorkerOpenFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Closing the progress window first ends the modal ShowDialog in OpenFile, whether or
            // not the load succeeded.
            _openForm.Close();
            object[] arguments = e.Result as object[];
            bool result = (bool)arguments[0];
            int cellIndex = (int)arguments[1];
            string filename = (string)arguments[2];

            // A failed load returns before any field changes, so _filename and the title still
            // name the previous file.
            if (result == false) {
                MessageBox.Show("Soubor je poškozený nebo nelze otevřít.", "Chyba při načítání souboru",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Only a successful load stores its folder, which becomes the next starting folder of
            // the open dialog.
            SaveOpenFileDialogDirectory(filename);
            // poté co se načte automat, provede se změna typu buněk v comboboxu
            SetTypesOfCellComboBox();

            // změna aktuální buňky v comboboxu
            toolStripComboBoxCurrentCell.SelectedIndex = cellIndex;

            // nastavení názvu souboru pro formulář v titlu
            _filename = filename;
            // This must come after the selection above. Choosing the cell raises
            // SelectedIndexChanged, whose StateChanged marks the file unsaved, and this line
            // clears that mark again.
            _fileSaved = true;
            SetStatus();
            SetButtons();
            SetTitle();
        }
        #endregion

        #region Save methods
        /// <summary>
        /// Shows save dialog or saves a automat to the existing filename.
        /// </summary>
        private void Save() {
            // The board stays stopped for the whole save, including any dialog, and resumes after
            // SaveFile returns.
            Stop();
            SaveFile();
            automatView.Continue();
        }

        /// <summary>
        /// Saves a file (an automat). When a filename is empty, shows save dialog. 
        /// </summary>
        private void SaveFile() {
            // jestliže je název souboru prázdný, zobrazí Uložit jako dialog, po jeho potvrzení
            // se automat uloží do souboru
            if (String.IsNullOrEmpty(_filename)) {
                // The image export shares this dialog, so it is set up for automat files first.
                SetFileSaveFileDialog();
                // Cancelling the dialog saves nothing and leaves _filename empty. This path does
                // not set _saveAsFile, so the chosen folder is not stored.
                if (_saveFileDialog.ShowDialog() == DialogResult.OK) {
                    SaveToFile(_saveFileDialog.FileName, true);
                }
            }
            // jinak se stav uloží bez dalšího zeptání
            else {
                // A known filename is overwritten without showing a dialog.
                SaveToFile(_filename, true);
            }
        }

        /// <summary>
        /// Save an automat to a file.
        /// </summary>
        /// <param name="filename">Filename - place where will a file be saved.</param>
        private void SaveToFile(string filename, bool signalizeSave) {
            // This is the same shared progress window that OpenFile uses, here switched to save
            // mode.
            if (_openForm == null)
                _openForm = new FormOpenSaveSettings();

            _openForm.Type = FormStateDialogType.Save;
            // The selected cell index is read here, on the UI thread, and handed to the worker
            // together with the file name and the flag; an index of -1 is passed on unchanged.
            _bgWorkerSaveFile.RunWorkerAsync(new object[] { filename, toolStripComboBoxCurrentCell.SelectedIndex, signalizeSave });
            // Blocks until _bgWorkerSaveFile_RunWorkerCompleted closes the window. That is why
            // FormClosing can read AutomatChanged straight after SaveFile.
            _openForm.ShowDialog(this);
        }

        void _bgWorkerSaveFile_DoWork(object sender, DoWorkEventArgs e) {
            object[] arguments = e.Argument as object[];
            string filename = (string)arguments[0];
            int index = (int)arguments[1];
            bool signalizeSave = (bool)arguments[2];
            DateTime start = DateTime.Now;
            // Only the manager call runs on the worker. The wait below uses the same whole-second
            // arithmetic as the open worker.
            bool result = _manager.SaveAutomatToFile(filename, index);
            DateTime end = DateTime.Now;
            TimeSpan diff = end - start;
            // aby na dialog bylo vidět proces ukládání
            if (diff.Seconds < MinSecondsOpenSaveDialog) {
                Thread.Sleep(Convert.ToInt32((MinSecondsOpenSaveDialog - diff.Seconds) * 1000));
            }

            // při úspěšném uložení se zapamatuje filename, ve kterém je uložen soubor
            if (result == true) {
                // Set in DoWork, which finishes before RunWorkerCompleted is raised, so the
                // completion handler's SetTitle sees the new name and the saved state. A failed
                // save leaves both fields as they were.
                if (signalizeSave == true) {
                    _filename = filename;
                    _fileSaved = true;
                }
            }
            // signalizeSave travels back so that the completion handler knows whether to refresh
            // the title.
            e.Result = new object[] { result, signalizeSave };
        }

        void _bgWorkerSaveFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Closed first so that SaveToFile's ShowDialog returns in every outcome.
            _openForm.Close();
            object[] arguments = e.Result as object[];
            bool result = (bool)arguments[0];
            bool signalizeSave = (bool)arguments[1];

            if (result == false) {
                MessageBox.Show("Soubor nebylo možné uložit.", "Ukládání souboru", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            } else {
                // The title is refreshed only for a signalled save; it then shows the new name
                // without the asterisk.
                if (signalizeSave == true)
                    SetTitle();
            }

            // For a save started by SaveAs, the dialog folder is stored even when the save failed.
            // The flag is then cleared so later saves store nothing.
            if (_saveAsFile == true)
                SaveFileSaveFileDialogDirectory();
            _saveAsFile = false;
        }
        #endregion

        #region Run/Stop automat state
        /// <summary>
        /// Spustí automat, pokud v automatu nejsou políčka, ve kterých není nastavena buňka.
        /// </summary>
        private void Run() {
            // The checks run only when the board is not already running. An undefined cell is
            // reported before an empty list of cell types, and either one returns without
            // starting.
            bool undefinedExists = automatView.UndefinedCellExists();
            bool typesOfCellsIsEmpty = (automatView.Cells.Count == 0);
            if (automatView.TimerEnabled == false) {
                if (undefinedExists == true || typesOfCellsIsEmpty == true) {
                    if (undefinedExists == true) {
                        MessageBox.Show("Některá políčka desky obsahují nedefinované buňky. Vyplňte prosím všechna políčka desky buňkami.",
                            "Nedefinované buňky", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    } else {
                        MessageBox.Show("Automat neobsahuje žádné typy buněk. Přidejte prosím typy buněk v Možnostech.",
                            "Chybějící typy buněk", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            if (automatView.TimerEnabled == false) {
                automatView.Start();
            }
            // Status and buttons are refreshed even when the board was already running.
            SetStatus();
            SetButtons();

        }

        /// <summary>
        /// Zastaví automat
        /// </summary>
        private void StopAutomat() {
            // Unlike Stop, this calls automatView.Stop only while the timer is enabled.
            if (automatView.TimerEnabled == true) {
                automatView.Stop();
            }
            SetStatus();
            SetButtons();
        }
        #endregion

        #region Undo/Redo automat changes
        /// <summary>
        /// Provede odělání posledního kroku v automatu.
        /// </summary>
        private void Undo() {
            // Undo stops the board first and leaves it stopped. The generation label and buttons
            // then reflect the new history position.
            Stop();
            _manager.Undo();
            SetGenerationsNumber();
            SetButtons();
        }

        /// <summary>
        /// Provede zopakování posledního kroku v automatu, pokud byl crok zrušen
        /// historií undo.
        /// </summary>
        private void Redo() {
            Stop();
            _manager.Redo();
            SetGenerationsNumber();
            SetButtons();
        }
        #endregion

        #region Reset automat
        /// <summary>
        /// Provede nahrazení všech generovaných buňek základní buňkou, 
        /// vymaže se historie a přejde se na 0-tou generaci.
        /// </summary>
        private void Reset() {
            // nejdříve se automat zastaví a provede se reset() automatu
            automatView.Stop();
            // Status and buttons show the paused state while the confirmation is open.
            SetStatus();
            SetButtons();

            // potvrzení Vymazat
            if (MessageBox.Show("Opravdu chcete nahradit všechny buňky na desce počáteční buňkou, vymazat historii a přejít do nulté generace?",
                "Vymazání buněk", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                automatView.Reset(); // mazaní na ploše

                _manager.History.Clear(); // mazání historie

                SetGenerationsNumber();
                SetStatus();
                SetButtons();
            } else {
                // No resumes the board through Continue and keeps both the cells and the history.
                automatView.Continue();
            }
        }
        #endregion

        /// <summary>
        /// Stop automat and set status (stop).
        /// </summary>
        private void Stop() {
            // Stops unconditionally and refreshes the UI. The command handlers call it before
            // dialogs, history moves and file work.
            automatView.Stop();
            SetStatus();
            SetButtons();
        }

        #region Show settings methods
        /// <summary>
        /// The dialog edits a deep clone while the current state is kept alongside it. ChangeStates
        /// receives both, plus whether cells or rules changed.
        /// </summary>
        private void ShowSettings() {
            Stop();
            StateWithoutHistory currentState = _manager.GetStateWithoutHistory();
            StateWithoutHistory changingState = currentState.DeepClone();
            Settings form = new Settings(currentState, changingState, this);
            if (form.ShowDialog() == DialogResult.OK) {
                // uložení informací z dialogu
                bool result = automatView.ChangeStates(currentState, changingState, form.CellsOrRulesChanged);
                // A false result is followed by rebuilding the cell list and reselecting the
                // current cell; a true result only resumes the board.
                if (result == false) {
                    // nastaví se typy buněk v aktuální buňce
                    SetTypesOfCellComboBox();

                    // poté co se vymažou buňky v typech buněk, se mohou samy odebírat z aktuální buňky, pokud nebyly odebrány dříve.
                    // proto je potřeba aktuální buňku opět nastavit
                    if (automatView.CurrentCell != null) {
                        // IndexOf gives -1 when the current cell is missing from the rebuilt list.
                        // SelectedIndex -1 then clears the selection, and the change handler
                        // ignores it.
                        int i = toolStripComboBoxCurrentCell.Items.IndexOf(automatView.CurrentCell);
                        toolStripComboBoxCurrentCell.SelectedIndex = i;
                    }
                } else {
                    automatView.Continue();
                }
            } else {
                automatView.Continue();
            }
            // The settings form is disposed on all three outcomes.
            form.Dispose();
        }
        #endregion

        #region Dialogs directories settings methods
        private void SetOpenFileDialogDirectory() {
            // nastavení adresáře
            string directory = Properties.Settings.Default.OpenFileDialogDirectory;
            // An unset or missing folder falls back to the user's Personal special folder.
            if (String.IsNullOrEmpty(directory) || !Directory.Exists(directory)) {
                _openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            } else {
                _openFileDialog.InitialDirectory = directory;
            }
        }

        private void SaveOpenFileDialogDirectory(string filename) {
            // The settings are saved right away, so the folder is kept for the next run.
            Properties.Settings.Default.OpenFileDialogDirectory = Path.GetDirectoryName(filename);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The filter, title and default name are reset each time, because the same dialog is also
        /// set up for images.
        /// </summary>
        private void SetFileSaveFileDialog() {
            // nastavení adresáře
            string directory = Properties.Settings.Default.FileSaveFileDialogDirectory;
            if (String.IsNullOrEmpty(directory) || !Directory.Exists(directory)) {
                _saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            } else {
                _saveFileDialog.InitialDirectory = directory;
            }

            // nastavení vzhledu saveFileDialog
            _saveFileDialog.AddExtension = true;
            _saveFileDialog.Title = "Uložit jako soubor AutomatGenerator";
            _saveFileDialog.FileName = "AutomatGenerator";
            _saveFileDialog.Filter = "AutomatGenerator soubor (*.atg)|*.atg";
        }

        private void SaveFileSaveFileDialogDirectory() {
            // An empty FileName stores nothing.
            if (!String.IsNullOrEmpty(_saveFileDialog.FileName)) {
                Properties.Settings.Default.FileSaveFileDialogDirectory = Path.GetDirectoryName(_saveFileDialog.FileName);
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// The filter order here must match the FilterIndex switch in
        /// saveAsImageToolStripMenuItem_Click: 1 PNG, 2 SVG, 3 JPEG.
        /// </summary>
        private void SetImageSaveFileDialog() {
            // nastavení adresáře
            string directory = Properties.Settings.Default.ImageSaveFileDialogDirectory;
            if (String.IsNullOrEmpty(directory) || !Directory.Exists(directory)) {
                _saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            } else {
                _saveFileDialog.InitialDirectory = directory;
            }

            // nastavení vzhledu saveFileDialog
            _saveFileDialog.AddExtension = true;
            _saveFileDialog.Title = "Uložit jako obrázek";
            _saveFileDialog.FileName = "AutomatGeneratorImage";
            _saveFileDialog.Filter = "PNG obrázek|*.png|SVG obrázek|*.svg|JPEG obrázek|*.jpg";
        }

        /// <summary>
        /// Called only after OK in the image dialog, so FileName holds the chosen path.
        /// </summary>
        private void SaveImageSaveFileDialogDirectory() {
            Properties.Settings.Default.ImageSaveFileDialogDirectory = Path.GetDirectoryName(_saveFileDialog.FileName);
            Properties.Settings.Default.Save();
        }
        #endregion

        #region Ostatní událost (AutomatIsStopping, CurrentCellRemoved, StateChanged, Updated, MouseMove, MouseLeave)
        /// <summary>
        /// Nastane při zastavování automatu.
        /// </summary>
        private void automatView_AutomatIsStopping(object sender, EventArgs e) {
            // This text stays until AutomatStopped arrives and SetStatus replaces it.
            toolStripStatusLabelStateContent.Text = "zastavuje se";
        }

        /// <summary>
        /// Nastane po zastavení automatu.
        /// </summary>
        private void automatView_AutomatStopped(object sender, EventArgs e) {
            SetStatus();
        }

        /// <summary>
        /// Nastane při odebrání buňky z aktuální buňky.
        /// </summary>
        private void automatView_CurrentCellRemoved(object sender, EventArgs e) {
            // nemělo by se stát, že by se nepodařilo v comboboxu aktuální buňky vybrat prvek,
            // protože je na plochu zaručeno, že aktuální buňka může být jen od té,
            // na které se klikne levým tlačítkem myši. Tyto buňky nejsou Default ale přesto se mohou odebrat
            toolStripComboBoxCurrentCell.SelectedIndex = -1;
        }

        /// <summary>
        /// Nastane při změně parametrů v automatu.
        /// </summary>
        private void automatView_StateChanged(object sender, EventArgs e) {
            StateChanged();
        }

        /// <summary>
        /// Nastane po aktualizaci automatu na ploše.
        /// </summary>
        private void automatView_Updated(object sender, EventArgs e) {
            // Refreshes everything that depends on the generation, the running state and the
            // history each time the board reports an update.
            SetGenerationsNumber();
            SetStatus();
            SetButtons();
        }

        /// <summary>
        /// Nastane, když je myší najeto na plochu.
        /// </summary>
        private void automatView_MouseMove(object sender, MouseEventArgs e) {
            SetMouseRowColumnOnAutomat();
        }

        /// <summary>
        /// Nastane, když myš opustí plohu.
        /// </summary>
        private void automatView_MouseLeave(object sender, EventArgs e) {
            // Leaving the board refreshes the labels as well; if CurrentRow or CurrentColumn
            // throws, "-" is shown.
            SetMouseRowColumnOnAutomat();
        }
        #endregion

        /// <summary>
        /// Vypíše na formulář aktuální řádek a sloupec, pokud je někde na ploše automatu.
        /// Jinak je prázdné.
        /// </summary>
        private void SetMouseRowColumnOnAutomat() {
            // Any exception from CurrentRow or CurrentColumn sets both labels to "-", even when
            // the row label was already written.
            try {
                toolStripStatusLabelRow.Text = automatView.CurrentRow().ToString();
                toolStripStatusLabelColumn.Text = automatView.CurrentColumn().ToString();
            } catch (Exception) {
                toolStripStatusLabelRow.Text = "-";
                toolStripStatusLabelColumn.Text = "-";
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container disposed in Dispose; the controls below are created in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStrip;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabelState;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem undoToolStripMenuItem;
        private ToolStripMenuItem redoToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem contentsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem saveAsFileToolStripMenuItem;
        private ToolStripMenuItem saveAsImageToolStripMenuItem;
        private ToolStripMenuItem startToolStripMenuItem;
        private ToolStripMenuItem stopToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem resetToolStripMenuItem;
        private ToolStripStatusLabel toolStripStatusLabelStateContent;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabelRow;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel toolStripStatusLabelColumn;
        private ToolStripMenuItem toStartToolStripMenuItem;
        private ToolStripMenuItem toEndToolStripMenuItem;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButtonStart;
        private ToolStripButton toolStripButtonStop;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripLabel toolStripLabelGenerations;
        private ToolStripLabel toolStripLabelGenerationsCount;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Its Cells is null right after InitializeComponent and is given the board's Cells in
        /// SetTypesOfCellComboBox.
        /// </summary>
        private ToolStripComboBoxCells toolStripComboBoxCurrentCell;
        private ToolStripLabel toolStripLabelCurrentCell;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonOpen;
        private ToolStripButton toolStripButtonSave;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButtonUndo;
        private ToolStripButton toolStripButtonRedo;
        private ToolStripButton toolStripButtonSettings;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripButton toolStripButtonReset;
        private ToolStripSeparator toolStripSeparator11;
        /// <summary>
        /// Its History is null after InitializeComponent and is replaced by the manager's History
        /// in the constructor.
        /// </summary>
        private AutomatView automatView;
        private HelpProvider helpProvider;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, toolbar, status bar and board, and wires their events. The board's
        /// History and the combo box's Cells are left null here and filled in by the constructor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.newToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator = new ToolStripSeparator();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new ToolStripMenuItem();
            this.saveAsFileToolStripMenuItem = new ToolStripMenuItem();
            this.saveAsImageToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.startToolStripMenuItem = new ToolStripMenuItem();
            this.stopToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.undoToolStripMenuItem = new ToolStripMenuItem();
            this.redoToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator9 = new ToolStripSeparator();
            this.toStartToolStripMenuItem = new ToolStripMenuItem();
            this.toEndToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator8 = new ToolStripSeparator();
            this.resetToolStripMenuItem = new ToolStripMenuItem();
            this.toolsToolStripMenuItem = new ToolStripMenuItem();
            this.optionsToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.contentsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.statusStrip = new StatusStrip();
            this.toolStripStatusLabelState = new ToolStripStatusLabel();
            this.toolStripStatusLabelStateContent = new ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStripStatusLabelRow = new ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new ToolStripStatusLabel();
            this.toolStripStatusLabelColumn = new ToolStripStatusLabel();
            this.toolStrip = new ToolStrip();
            this.toolStripButtonNew = new ToolStripButton();
            this.toolStripButtonOpen = new ToolStripButton();
            this.toolStripButtonSave = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripButtonStart = new ToolStripButton();
            this.toolStripButtonStop = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripButtonUndo = new ToolStripButton();
            this.toolStripButtonRedo = new ToolStripButton();
            this.toolStripSeparator10 = new ToolStripSeparator();
            this.toolStripButtonReset = new ToolStripButton();
            this.toolStripSeparator11 = new ToolStripSeparator();
            this.toolStripButtonSettings = new ToolStripButton();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripLabelGenerations = new ToolStripLabel();
            this.toolStripLabelGenerationsCount = new ToolStripLabel();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripLabelCurrentCell = new ToolStripLabel();
            this.toolStripComboBoxCurrentCell = new ToolStripComboBoxCells();
            this.automatView = new AutomatView();
            this.helpProvider = new HelpProvider();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(839, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripSeparator,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(57, 20);
            this.fileToolStripMenuItem.Text = "&Soubor";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Image = ((Image)(resources.GetObject("newToolStripMenuItem.Image")));
            this.newToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.N)));
            this.newToolStripMenuItem.Size = new Size(162, 22);
            this.newToolStripMenuItem.Text = "&Nový";
            this.newToolStripMenuItem.Click += new EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = ((Image)(resources.GetObject("openToolStripMenuItem.Image")));
            this.openToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.O)));
            this.openToolStripMenuItem.Size = new Size(162, 22);
            this.openToolStripMenuItem.Text = "&Otevřít...";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new Size(159, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ((Image)(resources.GetObject("saveToolStripMenuItem.Image")));
            this.saveToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.S)));
            this.saveToolStripMenuItem.Size = new Size(162, 22);
            this.saveToolStripMenuItem.Text = "&Uložit";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.saveAsFileToolStripMenuItem,
            this.saveAsImageToolStripMenuItem});
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new Size(162, 22);
            this.saveAsToolStripMenuItem.Text = "Uložit &jako";
            // 
            // saveAsFileToolStripMenuItem
            // 
            this.saveAsFileToolStripMenuItem.Name = "saveAsFileToolStripMenuItem";
            this.saveAsFileToolStripMenuItem.Size = new Size(126, 22);
            this.saveAsFileToolStripMenuItem.Text = "&Soubor...";
            this.saveAsFileToolStripMenuItem.Click += new EventHandler(this.saveAsFileToolStripMenuItem_Click);
            // 
            // saveAsImageToolStripMenuItem
            // 
            this.saveAsImageToolStripMenuItem.Image = Properties.Resources.InsertPictureHS;
            this.saveAsImageToolStripMenuItem.Name = "saveAsImageToolStripMenuItem";
            this.saveAsImageToolStripMenuItem.Size = new Size(126, 22);
            this.saveAsImageToolStripMenuItem.Text = "&Obrázek...";
            this.saveAsImageToolStripMenuItem.Click += new EventHandler(this.saveAsImageToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(159, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(162, 22);
            this.exitToolStripMenuItem.Text = "&Konec";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.toolStripSeparator1,
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem,
            this.toolStripSeparator9,
            this.toStartToolStripMenuItem,
            this.toEndToolStripMenuItem,
            this.toolStripSeparator8,
            this.resetToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new Size(56, 20);
            this.editToolStripMenuItem.Text = "Úpr&avy";
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Image = Properties.Resources.PlayHS;
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.R)));
            this.startToolStripMenuItem.Size = new Size(197, 22);
            this.startToolStripMenuItem.Text = "&Spustit";
            this.startToolStripMenuItem.Click += new EventHandler(this.startToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Image = Properties.Resources.PauseHS;
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.T)));
            this.stopToolStripMenuItem.Size = new Size(197, 22);
            this.stopToolStripMenuItem.Text = "&Pozastavit";
            this.stopToolStripMenuItem.Click += new EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(194, 6);
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Image = Properties.Resources.Edit_UndoHS;
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Z)));
            this.undoToolStripMenuItem.Size = new Size(197, 22);
            this.undoToolStripMenuItem.Text = "&Zpět";
            this.undoToolStripMenuItem.Click += new EventHandler(this.undoToolStripMenuItem_Click);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Image = Properties.Resources.Edit_RedoHS;
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.Y)));
            this.redoToolStripMenuItem.Size = new Size(197, 22);
            this.redoToolStripMenuItem.Text = "Zn&ovu";
            this.redoToolStripMenuItem.Click += new EventHandler(this.redoToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new Size(194, 6);
            // 
            // toStartToolStripMenuItem
            // 
            this.toStartToolStripMenuItem.Image = Properties.Resources.DataContainer_MoveFirstHS;
            this.toStartToolStripMenuItem.Name = "toStartToolStripMenuItem";
            this.toStartToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.H)));
            this.toStartToolStripMenuItem.Size = new Size(197, 22);
            this.toStartToolStripMenuItem.Text = "Na začátek";
            this.toStartToolStripMenuItem.Click += new EventHandler(this.toStartToolStripMenuItem_Click);
            // 
            // toEndToolStripMenuItem
            // 
            this.toEndToolStripMenuItem.Image = Properties.Resources.DataContainer_MoveLastHS;
            this.toEndToolStripMenuItem.Name = "toEndToolStripMenuItem";
            this.toEndToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.E)));
            this.toEndToolStripMenuItem.Size = new Size(197, 22);
            this.toEndToolStripMenuItem.Text = "Na konec";
            this.toEndToolStripMenuItem.Click += new EventHandler(this.toEndToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new Size(194, 6);
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Image = Properties.Resources.DeleteHS;
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            this.resetToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.D)));
            this.resetToolStripMenuItem.Size = new Size(197, 22);
            this.resetToolStripMenuItem.Text = "&Vymazat buňky";
            this.resetToolStripMenuItem.Click += new EventHandler(this.resetToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new Size(63, 20);
            this.toolsToolStripMenuItem.Text = "&Nástroje";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Image = Properties.Resources.PropertiesHS;
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.A)));
            this.optionsToolStripMenuItem.Size = new Size(165, 22);
            this.optionsToolStripMenuItem.Text = "&Možnosti";
            this.optionsToolStripMenuItem.Click += new EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.toolStripSeparator7,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new Size(73, 20);
            this.helpToolStripMenuItem.Text = "Nápo&věda";
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Image = Properties.Resources.Help;
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.contentsToolStripMenuItem.ShortcutKeys = Keys.F1;
            this.contentsToolStripMenuItem.Size = new Size(228, 22);
            this.contentsToolStripMenuItem.Text = "Obsah &nápovědy";
            this.contentsToolStripMenuItem.Click += new EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new Size(225, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(228, 22);
            this.aboutToolStripMenuItem.Text = "&O aplikaci AutomatGenerator";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabelState,
            this.toolStripStatusLabelStateContent,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabelRow,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabelColumn});
            this.statusStrip.Location = new Point(0, 627);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(839, 22);
            this.statusStrip.TabIndex = 8;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabelState
            // 
            this.toolStripStatusLabelState.Name = "toolStripStatusLabelState";
            this.toolStripStatusLabelState.Size = new Size(32, 17);
            this.toolStripStatusLabelState.Text = "Stav:";
            // 
            // toolStripStatusLabelStateContent
            // 
            this.toolStripStatusLabelStateContent.AutoSize = false;
            this.toolStripStatusLabelStateContent.Name = "toolStripStatusLabelStateContent";
            this.toolStripStatusLabelStateContent.Size = new Size(150, 17);
            this.toolStripStatusLabelStateContent.Text = "pozastaven";
            this.toolStripStatusLabelStateContent.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(42, 17);
            this.toolStripStatusLabel1.Text = "Řádek:";
            // 
            // toolStripStatusLabelRow
            // 
            this.toolStripStatusLabelRow.Name = "toolStripStatusLabelRow";
            this.toolStripStatusLabelRow.Size = new Size(12, 17);
            this.toolStripStatusLabelRow.Text = "-";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.AutoSize = false;
            this.toolStripStatusLabel3.ImageAlign = ContentAlignment.MiddleRight;
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new Size(70, 17);
            this.toolStripStatusLabel3.Text = "Sloupec:";
            this.toolStripStatusLabel3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // toolStripStatusLabelColumn
            // 
            this.toolStripStatusLabelColumn.Name = "toolStripStatusLabelColumn";
            this.toolStripStatusLabelColumn.Size = new Size(12, 17);
            this.toolStripStatusLabelColumn.Text = "-";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonOpen,
            this.toolStripButtonSave,
            this.toolStripSeparator5,
            this.toolStripButtonStart,
            this.toolStripButtonStop,
            this.toolStripSeparator4,
            this.toolStripButtonUndo,
            this.toolStripButtonRedo,
            this.toolStripSeparator10,
            this.toolStripButtonReset,
            this.toolStripSeparator11,
            this.toolStripButtonSettings,
            this.toolStripSeparator6,
            this.toolStripLabelGenerations,
            this.toolStripLabelGenerationsCount,
            this.toolStripSeparator2,
            this.toolStripLabelCurrentCell,
            this.toolStripComboBoxCurrentCell});
            this.toolStrip.Location = new Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(839, 25);
            this.toolStrip.TabIndex = 10;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = ((Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new Size(23, 22);
            this.toolStripButtonNew.Text = "Nový (Ctrl + N)";
            this.toolStripButtonNew.Click += new EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpen.Image = ((Image)(resources.GetObject("toolStripButtonOpen.Image")));
            this.toolStripButtonOpen.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Size = new Size(23, 22);
            this.toolStripButtonOpen.Text = "Otevřít (Ctrl + O)";
            this.toolStripButtonOpen.Click += new EventHandler(this.toolStripButtonOpen_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = ((Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new Size(23, 22);
            this.toolStripButtonSave.Text = "Uložit (Ctrl + S)";
            this.toolStripButtonSave.Click += new EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 25);
            // 
            // toolStripButtonStart
            // 
            this.toolStripButtonStart.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStart.Image = Properties.Resources.PlayHS;
            this.toolStripButtonStart.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonStart.Name = "toolStripButtonStart";
            this.toolStripButtonStart.Size = new Size(23, 22);
            this.toolStripButtonStart.Text = "Spustit (Ctrl + R)";
            this.toolStripButtonStart.Click += new EventHandler(this.toolStripButtonStart_Click);
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStop.Image = Properties.Resources.PauseHS;
            this.toolStripButtonStop.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Size = new Size(23, 22);
            this.toolStripButtonStop.Text = "Pozastavit (Ctrl + T)";
            this.toolStripButtonStop.Click += new EventHandler(this.toolStripButtonStop_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 25);
            // 
            // toolStripButtonUndo
            // 
            this.toolStripButtonUndo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUndo.Image = Properties.Resources.Edit_UndoHS;
            this.toolStripButtonUndo.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonUndo.Name = "toolStripButtonUndo";
            this.toolStripButtonUndo.Size = new Size(23, 22);
            this.toolStripButtonUndo.Text = "Zpět (Ctrl + Z)";
            this.toolStripButtonUndo.Click += new EventHandler(this.toolStripButtonUndo_Click);
            // 
            // toolStripButtonRedo
            // 
            this.toolStripButtonRedo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRedo.Image = Properties.Resources.Edit_RedoHS;
            this.toolStripButtonRedo.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonRedo.Name = "toolStripButtonRedo";
            this.toolStripButtonRedo.Size = new Size(23, 22);
            this.toolStripButtonRedo.Text = "Znovu (Ctrl + Y)";
            this.toolStripButtonRedo.Click += new EventHandler(this.toolStripButtonRedo_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new Size(6, 25);
            // 
            // toolStripButtonReset
            // 
            this.toolStripButtonReset.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReset.Image = Properties.Resources.DeleteHS;
            this.toolStripButtonReset.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonReset.Name = "toolStripButtonReset";
            this.toolStripButtonReset.Size = new Size(23, 22);
            this.toolStripButtonReset.Text = "Vymazat buňky (Ctrl + D)";
            this.toolStripButtonReset.Click += new EventHandler(this.toolStripButtonReset_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new Size(6, 25);
            // 
            // toolStripButtonSettings
            // 
            this.toolStripButtonSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSettings.Image = Properties.Resources.PropertiesHS;
            this.toolStripButtonSettings.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonSettings.Name = "toolStripButtonSettings";
            this.toolStripButtonSettings.Size = new Size(23, 22);
            this.toolStripButtonSettings.Text = "Možnosti (Ctrl + A)";
            this.toolStripButtonSettings.Click += new EventHandler(this.toolStripButtonSettings_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new Size(6, 25);
            // 
            // toolStripLabelGenerations
            // 
            this.toolStripLabelGenerations.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.toolStripLabelGenerations.Name = "toolStripLabelGenerations";
            this.toolStripLabelGenerations.Size = new Size(84, 22);
            this.toolStripLabelGenerations.Text = "Počet generací:";
            // 
            // toolStripLabelGenerationsCount
            // 
            this.toolStripLabelGenerationsCount.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.toolStripLabelGenerationsCount.Name = "toolStripLabelGenerationsCount";
            this.toolStripLabelGenerationsCount.Size = new Size(13, 22);
            this.toolStripLabelGenerationsCount.Text = "0";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // toolStripLabelCurrentCell
            // 
            this.toolStripLabelCurrentCell.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.toolStripLabelCurrentCell.Name = "toolStripLabelCurrentCell";
            this.toolStripLabelCurrentCell.Size = new Size(83, 22);
            this.toolStripLabelCurrentCell.Text = "Aktuální buňka:";
            // 
            // toolStripComboBoxCurrentCell
            // 
            this.toolStripComboBoxCurrentCell.Cells = null;
            this.toolStripComboBoxCurrentCell.DropDownHeight = 172;
            this.toolStripComboBoxCurrentCell.DropDownStyle = ComboBoxStyle.DropDownList;
            this.toolStripComboBoxCurrentCell.DropDownWidth = 200;
            this.toolStripComboBoxCurrentCell.IntegralHeight = false;
            this.toolStripComboBoxCurrentCell.Name = "toolStripComboBoxCurrentCell";
            this.toolStripComboBoxCurrentCell.Size = new Size(121, 25);
            this.toolStripComboBoxCurrentCell.SelectedIndexChanged += new EventHandler(this.toolStripComboBoxCurrentCell_SelectedIndexChanged);
            // 
            // automatView
            // 
            this.automatView.AutoScroll = true;
            this.automatView.AutoScrollMinSize = new Size(437, 437);
            this.automatView.BackColor = SystemColors.Control;
            this.automatView.CellSize = 12;
            this.automatView.ChangeAutomatSize = true;
            this.automatView.Columns = 32;
            this.automatView.CurrentCell = null;
            this.automatView.DefaultCell = null;
            this.automatView.History = null;
            this.automatView.HistoryMaxCount = 200;
            this.automatView.IsEmpty = true;
            this.automatView.Location = new Point(12, 52);
            this.automatView.Name = "automatView";
            this.automatView.Neighbourhood = AutomatNeighbourhoodType.Moore;
            this.automatView.Rows = 32;
            this.automatView.ShowGrid = true;
            this.automatView.Size = new Size(815, 572);
            this.automatView.TabIndex = 11;
            this.automatView.Text = "automatView";
            this.automatView.TimerEnabledBeforeStop = false;
            this.automatView.Type = AutomatType.TWODIMENSIONAL;
            this.automatView.AutomatIsStopping += new AutomatIsStoppingEventHandler(this.automatView_AutomatIsStopping);
            this.automatView.AutomatStopped += new AutomatStoppedEventHandler(this.automatView_AutomatStopped);
            this.automatView.CurrentCellRemoved += new CurrentCellRemovedEventHandler(this.automatView_CurrentCellRemoved);
            this.automatView.Updated += new AutomatUpdatedEventHandler(this.automatView_Updated);
            this.automatView.StateChanged += new AutomatStateChangedEventHandler(this.automatView_StateChanged);
            this.automatView.MouseLeave += new EventHandler(this.automatView_MouseLeave);
            this.automatView.MouseMove += new MouseEventHandler(this.automatView_MouseMove);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(839, 649);
            this.Controls.Add(this.automatView);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.HelpButton = true;
            this.helpProvider.SetHelpKeyword(this, "control-window-main.html");
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.helpProvider.SetShowHelp(this, true);
            this.Text = "AutomatGenerator";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new EventHandler(this.MainForm_Load);
            this.SizeChanged += new EventHandler(this.MainForm_SizeChanged);
            this.DragDrop += new DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new DragEventHandler(this.MainForm_DragEnter);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
