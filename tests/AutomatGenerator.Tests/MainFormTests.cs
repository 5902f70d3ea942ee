using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AutomatGenerator.Tests
{
    /// <summary>
    /// The main window run as Program.Main runs it, with an automat file as its argument.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string _file;
        MainForm _form;
        string _cancelledDialog;
        bool _stayedOpen;

        public MainFormTests()
        {
            Directory.CreateDirectory(_folder);
            _file = Path.Combine(_folder, "automat.atg");
            Manager manager = Support.NewManager();
            var cells = new List<Cell> { Support.NewCell(0, Color.White, true), Support.NewCell(1, Color.Black) };
            Support.Apply(manager, cells, new List<Rule>(), state => { state.Rows = 5; state.Columns = 5; });
            manager.Automat.Reset();
            Assert.True(manager.SaveAutomatToFile(_file, 1));
            manager.Automat.Dispose();
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        T Find<T>(string name) where T : Control
        {
            return (T)_form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Shows the window on the file, set as Program.Main sets it (the file has opened when Show
        /// returns), takes the steps while it stays open, and returns whether it then closed,
        /// raising FormClosed, within the bound.
        /// </summary>
        bool Run(params Action[] steps)
        {
            _form = new MainForm { SelectedFile = _file };
            bool closed = false;
            _form.FormClosed += (sender, e) => closed = true;
            _form.Show();
            foreach (Action step in steps)
            {
                if (!closed) step();
            }
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!closed && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            return closed;
        }

        /// <summary>
        /// Paints the current cell into the first field with the left button, as a user does.
        /// </summary>
        void Paint()
        {
            typeof(AutomatView).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Find<AutomatView>("automatView"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
        }

        /// <summary>
        /// Asks the window to close; the timer answers the question about saving, and any warning
        /// after it, by clicking the button whose text is the answer, and cancels any other
        /// dialog, keeping its title in _cancelledDialog.
        /// </summary>
        void CloseAnswering(string answer)
        {
            var answering = new System.Windows.Forms.Timer { Interval = 50 };
            answering.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form != _form && !(form is FormOpenSaveSettings)).ToList())
                {
                    if (box.Text == "Uložení automatu")
                        box.Controls.OfType<Button>().FirstOrDefault(button => button.Text.Replace("&", "") == answer)?.PerformClick();
                    else if (box.Text == "Ukládání souboru")
                        box.Controls.OfType<Button>().FirstOrDefault()?.PerformClick();
                    else
                    {
                        _cancelledDialog = box.Text;
                        box.Close();
                    }
                }
            };
            answering.Start();
            _form.Close();
            answering.Dispose();
        }

        /// <summary>
        /// The last step, taken only while the window is still open: records that, then closes
        /// it without saving.
        /// </summary>
        void CloseWithoutSaving()
        {
            _stayedOpen = !_form.IsDisposed;
            CloseAnswering("No");
        }

        [Fact]
        public void BoardEndsAboveTheStatusBarAtStart()
        {
            int boardBottom = 0, statusBarTop = 0;
            Assert.True(Run(() =>
            {
                boardBottom = Find<AutomatView>("automatView").Bottom;
                statusBarTop = Find<StatusStrip>("statusStrip").Top;
                _form.Close();
            }));
            Assert.InRange(boardBottom, 1, statusBarTop);
        }

        [Theory]
        [InlineData("Yes", true, false)]
        [InlineData("No", false, false)]
        [InlineData("Cancel", false, true)]
        public void ClosingAChangedAutomatAsksWhetherToSaveIt(string answer, bool saved, bool staysOpen)
        {
            byte[] before = File.ReadAllBytes(_file);
            Assert.True(Run(Paint, () => CloseAnswering(answer), CloseWithoutSaving));
            Assert.Equal(saved, !before.SequenceEqual(File.ReadAllBytes(_file)));
            Assert.Equal(staysOpen, _stayedOpen);
        }

        [Fact]
        public void AFailedSaveOnClosingKeepsTheWindowOpen()
        {
            Assert.True(Run(Paint, () =>
            {
                Directory.Delete(_folder, true);
                CloseAnswering("Yes");
            }, CloseWithoutSaving));
            Assert.True(_stayedOpen);
        }

        [Fact]
        public void ClosingAnAutomatWithNoFileOffersItsSaveAsDialog()
        {
            Assert.True(Run(Paint, () =>
            {
                // The automat has no file yet, as after Nový and new cell types in Možnosti.
                typeof(MainForm).GetField("_filename", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(_form, "");
                CloseAnswering("Yes");
            }, CloseWithoutSaving));
            Assert.Equal("Uložit jako soubor AutomatGenerator", _cancelledDialog);
            Assert.True(_stayedOpen);
        }

        [Fact]
        public void HelpPageDeclaresItsEncodingInTheFormThatCHMViewersRead()
        {
            string page = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../help/control-window-main.html"));
            Assert.Contains("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">", page);
        }
    }
}
