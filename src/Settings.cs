/*
 * Copies the cell types, rules and board values of a StateWithoutHistory into the options dialog's
 * controls, and change handlers write edits straight back into that same object. The _updating
 * flag mutes those handlers while code sets controls, so loading or refreshing is not taken as an
 * edit. Each cell type gets a row of controls built at run time in panelCells, found again by
 * control names ending in the cell's Index. Adding, removing, renaming or recolouring a type
 * refreshes the rule editor's combo boxes and the rule list, and edits to cell types or rules set
 * CellsRulesChanged on the state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AutomatGenerator
{
    /// <summary>
    /// The options dialog: cell types, rules and board settings. It edits the changing state in
    /// place; the caller applies that state on OK and throws it away on Cancel.
    /// </summary>
    public class Settings : Form
    {
        /// <summary>
        /// Height of one cell type row in panelCells.
        /// </summary>
        private const int CellRowHeight = 30;

        /// <summary>
        /// Side of the square image of a cell type; ComboBoxCells draws images at 20x20.
        /// </summary>
        private const int CellImageSize = 20;

        /// <summary>
        /// Colours offered to new cell types, in this order, before generated ones are used.
        /// </summary>
        private static readonly Color[] Palette =
        {
            Color.White, Color.Black, Color.Red, Color.Green, Color.Blue, Color.Yellow,
            Color.Orange, Color.Purple, Color.Cyan, Color.Magenta, Color.Gray, Color.Brown,
            Color.Pink, Color.Navy, Color.Olive, Color.Teal, Color.Maroon, Color.Silver
        };

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The state that the dialog edits.
        /// </summary>
        private StateWithoutHistory _state;

        /// <summary>
        /// True while the dialog itself sets controls, so their handlers leave the state alone.
        /// </summary>
        private bool _updating;

        /// <summary>
        /// Rows of removed cell types. They are taken out of panelCells at once but disposed only
        /// with the dialog, because the remove button that raised the Click is one of them.
        /// </summary>
        private List<Control> _removedCellRows = new List<Control>();

        private GroupBox groupBoxCells;
        private Label labelCellDefault;
        private Label labelCellTitle;
        private Label labelCellImage;
        private Panel panelCells;
        private Button buttonAddCell;
        private GroupBox groupBoxRules;
        private Label labelRuleFrom;
        private ComboBoxCells comboBoxRuleFrom;
        /// <summary>
        /// This panel and panelRuleTwoDimensional sit at the same spot; UpdateTypeDependentControls
        /// shows only one of them.
        /// </summary>
        private Panel panelRuleOneDimensional;
        private Label labelRuleLeft;
        private ComboBoxCells comboBoxRuleLeft;
        private Label labelRuleRight;
        private ComboBoxCells comboBoxRuleRight;
        private Panel panelRuleTwoDimensional;
        private Label labelRuleNeighbour;
        private ComboBoxCells comboBoxRuleNeighbour;
        private Label labelRuleCount;
        /// <summary>
        /// Item position encodes the neighbour count, as FillCountComboBox and buttonAddRule_Click
        /// map it.
        /// </summary>
        private ComboBox comboBoxRuleCount;
        private Label labelRuleTo;
        private ComboBoxCells comboBoxRuleTo;
        private Button buttonAddRule;
        private ListBox listBoxRules;
        private Button buttonRemoveRule;
        private GroupBox groupBoxBoard;
        private Label labelType;
        private Panel panelType;
        private RadioButton radioButtonOneDimensional;
        private RadioButton radioButtonTwoDimensional;
        private Label labelNeighbourhood;
        private Panel panelNeighbourhood;
        private RadioButton radioButtonMoore;
        private RadioButton radioButtonVonNeumann;
        private Label labelRows;
        private NumericUpDown numericUpDownRows;
        private Label labelColumns;
        private NumericUpDown numericUpDownColumns;
        private Label labelCellSize;
        private NumericUpDown numericUpDownCellSize;
        private Label labelInterval;
        private NumericUpDown numericUpDownInterval;
        private Label labelHistory;
        private NumericUpDown numericUpDownHistory;
        private Label labelHistoryHint;
        private CheckBox checkBoxShowGrid;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// The dialog edits changingState in place. currentState and owner are not needed: the
        /// caller compares the states itself.
        /// </summary>
        public Settings(StateWithoutHistory currentState, StateWithoutHistory changingState, Form owner)
        {
            _state = changingState;
            InitializeComponent();
            // LoadState fills the controls built by InitializeComponent and reads _state, so it
            // must come after both lines above.
            LoadState();
        }

        /// <summary>
        /// True when cell types or rules were edited in the dialog. The flag itself is kept in
        /// the edited state.
        /// </summary>
        public bool CellsOrRulesChanged
        {
            // The dialog's code only ever sets this flag to true, so a flag that was already true
            // on entry stays true.
            get { return _state.CellsRulesChanged; }
        }

        /// <summary>
        /// Vyčistíme zdroje, které se používaly
        /// </summary>
        /// <param name="disposing">Pokud true, uvolní se i spravované zdroje</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Removed rows are no longer children of panelCells, so the base Dispose, which
                // walks the child controls, would not reach them.
                foreach (Control row in _removedCellRows)
                {
                    row.Dispose();
                }
                _removedCellRows.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: cell types and board settings side by side at the top, rules
        /// below, and OK and Cancel at the bottom right. The rows for cell types are not made here;
        /// AddCellRow adds them later. Rows and columns range from 1 to 1000, cell size from 1 to
        /// 100, and the interval up to 1000; SetNumericValue clamps to these bounds. OK and Cancel
        /// carry a DialogResult and are the Accept and Cancel buttons, so Enter and Esc close the
        /// modal dialog, and buttonOK_Click still runs before it closes.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxCells = new System.Windows.Forms.GroupBox();
            this.labelCellDefault = new System.Windows.Forms.Label();
            this.labelCellTitle = new System.Windows.Forms.Label();
            this.labelCellImage = new System.Windows.Forms.Label();
            this.panelCells = new System.Windows.Forms.Panel();
            this.buttonAddCell = new System.Windows.Forms.Button();
            this.groupBoxRules = new System.Windows.Forms.GroupBox();
            this.labelRuleFrom = new System.Windows.Forms.Label();
            this.comboBoxRuleFrom = new AutomatGenerator.ComboBoxCells();
            this.panelRuleOneDimensional = new System.Windows.Forms.Panel();
            this.labelRuleLeft = new System.Windows.Forms.Label();
            this.comboBoxRuleLeft = new AutomatGenerator.ComboBoxCells();
            this.labelRuleRight = new System.Windows.Forms.Label();
            this.comboBoxRuleRight = new AutomatGenerator.ComboBoxCells();
            this.panelRuleTwoDimensional = new System.Windows.Forms.Panel();
            this.labelRuleNeighbour = new System.Windows.Forms.Label();
            this.comboBoxRuleNeighbour = new AutomatGenerator.ComboBoxCells();
            this.labelRuleCount = new System.Windows.Forms.Label();
            this.comboBoxRuleCount = new System.Windows.Forms.ComboBox();
            this.labelRuleTo = new System.Windows.Forms.Label();
            this.comboBoxRuleTo = new AutomatGenerator.ComboBoxCells();
            this.buttonAddRule = new System.Windows.Forms.Button();
            this.listBoxRules = new System.Windows.Forms.ListBox();
            this.buttonRemoveRule = new System.Windows.Forms.Button();
            this.groupBoxBoard = new System.Windows.Forms.GroupBox();
            this.labelType = new System.Windows.Forms.Label();
            this.panelType = new System.Windows.Forms.Panel();
            this.radioButtonOneDimensional = new System.Windows.Forms.RadioButton();
            this.radioButtonTwoDimensional = new System.Windows.Forms.RadioButton();
            this.labelNeighbourhood = new System.Windows.Forms.Label();
            this.panelNeighbourhood = new System.Windows.Forms.Panel();
            this.radioButtonMoore = new System.Windows.Forms.RadioButton();
            this.radioButtonVonNeumann = new System.Windows.Forms.RadioButton();
            this.labelRows = new System.Windows.Forms.Label();
            this.numericUpDownRows = new System.Windows.Forms.NumericUpDown();
            this.labelColumns = new System.Windows.Forms.Label();
            this.numericUpDownColumns = new System.Windows.Forms.NumericUpDown();
            this.labelCellSize = new System.Windows.Forms.Label();
            this.numericUpDownCellSize = new System.Windows.Forms.NumericUpDown();
            this.labelInterval = new System.Windows.Forms.Label();
            this.numericUpDownInterval = new System.Windows.Forms.NumericUpDown();
            this.labelHistory = new System.Windows.Forms.Label();
            this.numericUpDownHistory = new System.Windows.Forms.NumericUpDown();
            this.labelHistoryHint = new System.Windows.Forms.Label();
            this.checkBoxShowGrid = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxCells.SuspendLayout();
            this.groupBoxRules.SuspendLayout();
            this.panelRuleOneDimensional.SuspendLayout();
            this.panelRuleTwoDimensional.SuspendLayout();
            this.groupBoxBoard.SuspendLayout();
            this.panelType.SuspendLayout();
            this.panelNeighbourhood.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCellSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxCells
            // 
            this.groupBoxCells.Controls.Add(this.labelCellDefault);
            this.groupBoxCells.Controls.Add(this.labelCellTitle);
            this.groupBoxCells.Controls.Add(this.labelCellImage);
            this.groupBoxCells.Controls.Add(this.panelCells);
            this.groupBoxCells.Controls.Add(this.buttonAddCell);
            this.groupBoxCells.Location = new System.Drawing.Point(12, 12);
            this.groupBoxCells.Name = "groupBoxCells";
            this.groupBoxCells.Size = new System.Drawing.Size(366, 300);
            this.groupBoxCells.TabIndex = 0;
            this.groupBoxCells.TabStop = false;
            this.groupBoxCells.Text = "Typy buněk";
            // 
            // labelCellDefault
            // 
            this.labelCellDefault.AutoSize = true;
            this.labelCellDefault.Location = new System.Drawing.Point(8, 20);
            this.labelCellDefault.Name = "labelCellDefault";
            this.labelCellDefault.Size = new System.Drawing.Size(56, 13);
            this.labelCellDefault.TabIndex = 0;
            this.labelCellDefault.Text = "Počáteční";
            // 
            // labelCellTitle
            // 
            this.labelCellTitle.AutoSize = true;
            this.labelCellTitle.Location = new System.Drawing.Point(70, 20);
            this.labelCellTitle.Name = "labelCellTitle";
            this.labelCellTitle.Size = new System.Drawing.Size(38, 13);
            this.labelCellTitle.TabIndex = 1;
            this.labelCellTitle.Text = "Název";
            // 
            // labelCellImage
            // 
            this.labelCellImage.AutoSize = true;
            this.labelCellImage.Location = new System.Drawing.Point(222, 20);
            this.labelCellImage.Name = "labelCellImage";
            this.labelCellImage.Size = new System.Drawing.Size(34, 13);
            this.labelCellImage.TabIndex = 2;
            this.labelCellImage.Text = "Barva";
            // 
            // panelCells
            // 
            this.panelCells.AutoScroll = true;
            this.panelCells.Location = new System.Drawing.Point(6, 38);
            this.panelCells.Name = "panelCells";
            this.panelCells.Size = new System.Drawing.Size(354, 222);
            this.panelCells.TabIndex = 3;
            // 
            // buttonAddCell
            // 
            this.buttonAddCell.Location = new System.Drawing.Point(8, 267);
            this.buttonAddCell.Name = "buttonAddCell";
            this.buttonAddCell.Size = new System.Drawing.Size(75, 23);
            this.buttonAddCell.TabIndex = 4;
            this.buttonAddCell.Text = "Přidat";
            this.buttonAddCell.UseVisualStyleBackColor = true;
            this.buttonAddCell.Click += new System.EventHandler(this.buttonAddCell_Click);
            // 
            // groupBoxRules
            // 
            this.groupBoxRules.Controls.Add(this.labelRuleFrom);
            this.groupBoxRules.Controls.Add(this.comboBoxRuleFrom);
            this.groupBoxRules.Controls.Add(this.panelRuleOneDimensional);
            this.groupBoxRules.Controls.Add(this.panelRuleTwoDimensional);
            this.groupBoxRules.Controls.Add(this.labelRuleTo);
            this.groupBoxRules.Controls.Add(this.comboBoxRuleTo);
            this.groupBoxRules.Controls.Add(this.buttonAddRule);
            this.groupBoxRules.Controls.Add(this.listBoxRules);
            this.groupBoxRules.Controls.Add(this.buttonRemoveRule);
            this.groupBoxRules.Location = new System.Drawing.Point(12, 318);
            this.groupBoxRules.Name = "groupBoxRules";
            this.groupBoxRules.Size = new System.Drawing.Size(772, 244);
            this.groupBoxRules.TabIndex = 2;
            this.groupBoxRules.TabStop = false;
            this.groupBoxRules.Text = "Pravidla";
            // 
            // labelRuleFrom
            // 
            this.labelRuleFrom.AutoSize = true;
            this.labelRuleFrom.Location = new System.Drawing.Point(8, 20);
            this.labelRuleFrom.Name = "labelRuleFrom";
            this.labelRuleFrom.Size = new System.Drawing.Size(44, 13);
            this.labelRuleFrom.TabIndex = 0;
            this.labelRuleFrom.Text = "Z buňky:";
            // 
            // comboBoxRuleFrom
            // 
            this.comboBoxRuleFrom.Location = new System.Drawing.Point(10, 38);
            this.comboBoxRuleFrom.Name = "comboBoxRuleFrom";
            this.comboBoxRuleFrom.Size = new System.Drawing.Size(180, 21);
            this.comboBoxRuleFrom.TabIndex = 1;
            // 
            // panelRuleOneDimensional
            // 
            this.panelRuleOneDimensional.Controls.Add(this.labelRuleLeft);
            this.panelRuleOneDimensional.Controls.Add(this.comboBoxRuleLeft);
            this.panelRuleOneDimensional.Controls.Add(this.labelRuleRight);
            this.panelRuleOneDimensional.Controls.Add(this.comboBoxRuleRight);
            this.panelRuleOneDimensional.Location = new System.Drawing.Point(200, 18);
            this.panelRuleOneDimensional.Name = "panelRuleOneDimensional";
            this.panelRuleOneDimensional.Size = new System.Drawing.Size(370, 46);
            this.panelRuleOneDimensional.TabIndex = 2;
            // 
            // labelRuleLeft
            // 
            this.labelRuleLeft.AutoSize = true;
            this.labelRuleLeft.Location = new System.Drawing.Point(0, 2);
            this.labelRuleLeft.Name = "labelRuleLeft";
            this.labelRuleLeft.Size = new System.Drawing.Size(64, 13);
            this.labelRuleLeft.TabIndex = 0;
            this.labelRuleLeft.Text = "Levý soused:";
            // 
            // comboBoxRuleLeft
            // 
            this.comboBoxRuleLeft.Location = new System.Drawing.Point(0, 20);
            this.comboBoxRuleLeft.Name = "comboBoxRuleLeft";
            this.comboBoxRuleLeft.Size = new System.Drawing.Size(180, 21);
            this.comboBoxRuleLeft.TabIndex = 1;
            // 
            // labelRuleRight
            // 
            this.labelRuleRight.AutoSize = true;
            this.labelRuleRight.Location = new System.Drawing.Point(190, 2);
            this.labelRuleRight.Name = "labelRuleRight";
            this.labelRuleRight.Size = new System.Drawing.Size(70, 13);
            this.labelRuleRight.TabIndex = 2;
            this.labelRuleRight.Text = "Pravý soused:";
            // 
            // comboBoxRuleRight
            // 
            this.comboBoxRuleRight.Location = new System.Drawing.Point(190, 20);
            this.comboBoxRuleRight.Name = "comboBoxRuleRight";
            this.comboBoxRuleRight.Size = new System.Drawing.Size(180, 21);
            this.comboBoxRuleRight.TabIndex = 3;
            // 
            // panelRuleTwoDimensional
            // 
            this.panelRuleTwoDimensional.Controls.Add(this.labelRuleNeighbour);
            this.panelRuleTwoDimensional.Controls.Add(this.comboBoxRuleNeighbour);
            this.panelRuleTwoDimensional.Controls.Add(this.labelRuleCount);
            this.panelRuleTwoDimensional.Controls.Add(this.comboBoxRuleCount);
            this.panelRuleTwoDimensional.Location = new System.Drawing.Point(200, 18);
            this.panelRuleTwoDimensional.Name = "panelRuleTwoDimensional";
            this.panelRuleTwoDimensional.Size = new System.Drawing.Size(370, 46);
            this.panelRuleTwoDimensional.TabIndex = 3;
            // 
            // labelRuleNeighbour
            // 
            this.labelRuleNeighbour.AutoSize = true;
            this.labelRuleNeighbour.Location = new System.Drawing.Point(0, 2);
            this.labelRuleNeighbour.Name = "labelRuleNeighbour";
            this.labelRuleNeighbour.Size = new System.Drawing.Size(46, 13);
            this.labelRuleNeighbour.TabIndex = 0;
            this.labelRuleNeighbour.Text = "Soused:";
            // 
            // comboBoxRuleNeighbour
            // 
            this.comboBoxRuleNeighbour.Location = new System.Drawing.Point(0, 20);
            this.comboBoxRuleNeighbour.Name = "comboBoxRuleNeighbour";
            this.comboBoxRuleNeighbour.Size = new System.Drawing.Size(180, 21);
            this.comboBoxRuleNeighbour.TabIndex = 1;
            // 
            // labelRuleCount
            // 
            this.labelRuleCount.AutoSize = true;
            this.labelRuleCount.Location = new System.Drawing.Point(190, 2);
            this.labelRuleCount.Name = "labelRuleCount";
            this.labelRuleCount.Size = new System.Drawing.Size(78, 13);
            this.labelRuleCount.TabIndex = 2;
            this.labelRuleCount.Text = "Počet sousedů:";
            // 
            // comboBoxRuleCount
            // 
            this.comboBoxRuleCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRuleCount.Location = new System.Drawing.Point(190, 20);
            this.comboBoxRuleCount.Name = "comboBoxRuleCount";
            this.comboBoxRuleCount.Size = new System.Drawing.Size(180, 21);
            this.comboBoxRuleCount.TabIndex = 3;
            // 
            // labelRuleTo
            // 
            this.labelRuleTo.AutoSize = true;
            this.labelRuleTo.Location = new System.Drawing.Point(578, 20);
            this.labelRuleTo.Name = "labelRuleTo";
            this.labelRuleTo.Size = new System.Drawing.Size(50, 13);
            this.labelRuleTo.TabIndex = 4;
            this.labelRuleTo.Text = "Na buňku:";
            // 
            // comboBoxRuleTo
            // 
            this.comboBoxRuleTo.Location = new System.Drawing.Point(580, 38);
            this.comboBoxRuleTo.Name = "comboBoxRuleTo";
            this.comboBoxRuleTo.Size = new System.Drawing.Size(180, 21);
            this.comboBoxRuleTo.TabIndex = 5;
            // 
            // buttonAddRule
            // 
            this.buttonAddRule.Location = new System.Drawing.Point(685, 78);
            this.buttonAddRule.Name = "buttonAddRule";
            this.buttonAddRule.Size = new System.Drawing.Size(75, 23);
            this.buttonAddRule.TabIndex = 6;
            this.buttonAddRule.Text = "Přidat";
            this.buttonAddRule.UseVisualStyleBackColor = true;
            this.buttonAddRule.Click += new System.EventHandler(this.buttonAddRule_Click);
            // 
            // listBoxRules
            // 
            this.listBoxRules.IntegralHeight = false;
            this.listBoxRules.Location = new System.Drawing.Point(10, 78);
            this.listBoxRules.Name = "listBoxRules";
            this.listBoxRules.Size = new System.Drawing.Size(665, 156);
            this.listBoxRules.TabIndex = 7;
            // 
            // buttonRemoveRule
            // 
            this.buttonRemoveRule.Location = new System.Drawing.Point(685, 107);
            this.buttonRemoveRule.Name = "buttonRemoveRule";
            this.buttonRemoveRule.Size = new System.Drawing.Size(75, 23);
            this.buttonRemoveRule.TabIndex = 8;
            this.buttonRemoveRule.Text = "Odebrat";
            this.buttonRemoveRule.UseVisualStyleBackColor = true;
            this.buttonRemoveRule.Click += new System.EventHandler(this.buttonRemoveRule_Click);
            // 
            // groupBoxBoard
            // 
            this.groupBoxBoard.Controls.Add(this.labelType);
            this.groupBoxBoard.Controls.Add(this.panelType);
            this.groupBoxBoard.Controls.Add(this.labelNeighbourhood);
            this.groupBoxBoard.Controls.Add(this.panelNeighbourhood);
            this.groupBoxBoard.Controls.Add(this.labelRows);
            this.groupBoxBoard.Controls.Add(this.numericUpDownRows);
            this.groupBoxBoard.Controls.Add(this.labelColumns);
            this.groupBoxBoard.Controls.Add(this.numericUpDownColumns);
            this.groupBoxBoard.Controls.Add(this.labelCellSize);
            this.groupBoxBoard.Controls.Add(this.numericUpDownCellSize);
            this.groupBoxBoard.Controls.Add(this.labelInterval);
            this.groupBoxBoard.Controls.Add(this.numericUpDownInterval);
            this.groupBoxBoard.Controls.Add(this.labelHistory);
            this.groupBoxBoard.Controls.Add(this.numericUpDownHistory);
            this.groupBoxBoard.Controls.Add(this.labelHistoryHint);
            this.groupBoxBoard.Controls.Add(this.checkBoxShowGrid);
            this.groupBoxBoard.Location = new System.Drawing.Point(384, 12);
            this.groupBoxBoard.Name = "groupBoxBoard";
            this.groupBoxBoard.Size = new System.Drawing.Size(400, 300);
            this.groupBoxBoard.TabIndex = 1;
            this.groupBoxBoard.TabStop = false;
            this.groupBoxBoard.Text = "Nastavení desky";
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(10, 26);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(72, 13);
            this.labelType.TabIndex = 0;
            this.labelType.Text = "Typ automatu:";
            // 
            // panelType
            // 
            this.panelType.Controls.Add(this.radioButtonOneDimensional);
            this.panelType.Controls.Add(this.radioButtonTwoDimensional);
            this.panelType.Location = new System.Drawing.Point(130, 20);
            this.panelType.Name = "panelType";
            this.panelType.Size = new System.Drawing.Size(264, 24);
            this.panelType.TabIndex = 1;
            // 
            // radioButtonOneDimensional
            // 
            this.radioButtonOneDimensional.Location = new System.Drawing.Point(0, 2);
            this.radioButtonOneDimensional.Name = "radioButtonOneDimensional";
            this.radioButtonOneDimensional.Size = new System.Drawing.Size(120, 20);
            this.radioButtonOneDimensional.TabIndex = 0;
            this.radioButtonOneDimensional.TabStop = true;
            this.radioButtonOneDimensional.Text = "Jednorozměrný";
            this.radioButtonOneDimensional.UseVisualStyleBackColor = true;
            this.radioButtonOneDimensional.CheckedChanged += new System.EventHandler(this.radioButtonType_CheckedChanged);
            // 
            // radioButtonTwoDimensional
            // 
            this.radioButtonTwoDimensional.Location = new System.Drawing.Point(130, 2);
            this.radioButtonTwoDimensional.Name = "radioButtonTwoDimensional";
            this.radioButtonTwoDimensional.Size = new System.Drawing.Size(120, 20);
            this.radioButtonTwoDimensional.TabIndex = 1;
            this.radioButtonTwoDimensional.TabStop = true;
            this.radioButtonTwoDimensional.Text = "Dvourozměrný";
            this.radioButtonTwoDimensional.UseVisualStyleBackColor = true;
            this.radioButtonTwoDimensional.CheckedChanged += new System.EventHandler(this.radioButtonType_CheckedChanged);
            // 
            // labelNeighbourhood
            // 
            this.labelNeighbourhood.AutoSize = true;
            this.labelNeighbourhood.Location = new System.Drawing.Point(10, 56);
            this.labelNeighbourhood.Name = "labelNeighbourhood";
            this.labelNeighbourhood.Size = new System.Drawing.Size(36, 13);
            this.labelNeighbourhood.TabIndex = 2;
            this.labelNeighbourhood.Text = "Okolí:";
            // 
            // panelNeighbourhood
            // 
            this.panelNeighbourhood.Controls.Add(this.radioButtonMoore);
            this.panelNeighbourhood.Controls.Add(this.radioButtonVonNeumann);
            this.panelNeighbourhood.Location = new System.Drawing.Point(130, 50);
            this.panelNeighbourhood.Name = "panelNeighbourhood";
            this.panelNeighbourhood.Size = new System.Drawing.Size(264, 24);
            this.panelNeighbourhood.TabIndex = 3;
            // 
            // radioButtonMoore
            // 
            this.radioButtonMoore.Location = new System.Drawing.Point(0, 2);
            this.radioButtonMoore.Name = "radioButtonMoore";
            this.radioButtonMoore.Size = new System.Drawing.Size(120, 20);
            this.radioButtonMoore.TabIndex = 0;
            this.radioButtonMoore.TabStop = true;
            this.radioButtonMoore.Text = "Moorovo";
            this.radioButtonMoore.UseVisualStyleBackColor = true;
            this.radioButtonMoore.CheckedChanged += new System.EventHandler(this.radioButtonNeighbourhood_CheckedChanged);
            // 
            // radioButtonVonNeumann
            // 
            this.radioButtonVonNeumann.Location = new System.Drawing.Point(130, 2);
            this.radioButtonVonNeumann.Name = "radioButtonVonNeumann";
            this.radioButtonVonNeumann.Size = new System.Drawing.Size(130, 20);
            this.radioButtonVonNeumann.TabIndex = 1;
            this.radioButtonVonNeumann.TabStop = true;
            this.radioButtonVonNeumann.Text = "von Neumannovo";
            this.radioButtonVonNeumann.UseVisualStyleBackColor = true;
            this.radioButtonVonNeumann.CheckedChanged += new System.EventHandler(this.radioButtonNeighbourhood_CheckedChanged);
            // 
            // labelRows
            // 
            this.labelRows.AutoSize = true;
            this.labelRows.Location = new System.Drawing.Point(10, 88);
            this.labelRows.Name = "labelRows";
            this.labelRows.Size = new System.Drawing.Size(68, 13);
            this.labelRows.TabIndex = 4;
            this.labelRows.Text = "Počet řádků:";
            // 
            // numericUpDownRows
            // 
            this.numericUpDownRows.Location = new System.Drawing.Point(210, 86);
            this.numericUpDownRows.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDownRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownRows.Name = "numericUpDownRows";
            this.numericUpDownRows.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownRows.TabIndex = 5;
            this.numericUpDownRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownRows.ValueChanged += new System.EventHandler(this.numericUpDownRows_ValueChanged);
            // 
            // labelColumns
            // 
            this.labelColumns.AutoSize = true;
            this.labelColumns.Location = new System.Drawing.Point(10, 116);
            this.labelColumns.Name = "labelColumns";
            this.labelColumns.Size = new System.Drawing.Size(76, 13);
            this.labelColumns.TabIndex = 6;
            this.labelColumns.Text = "Počet sloupců:";
            // 
            // numericUpDownColumns
            // 
            this.numericUpDownColumns.Location = new System.Drawing.Point(210, 114);
            this.numericUpDownColumns.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDownColumns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownColumns.Name = "numericUpDownColumns";
            this.numericUpDownColumns.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownColumns.TabIndex = 7;
            this.numericUpDownColumns.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownColumns.ValueChanged += new System.EventHandler(this.numericUpDownColumns_ValueChanged);
            // 
            // labelCellSize
            // 
            this.labelCellSize.AutoSize = true;
            this.labelCellSize.Location = new System.Drawing.Point(10, 144);
            this.labelCellSize.Name = "labelCellSize";
            this.labelCellSize.Size = new System.Drawing.Size(106, 13);
            this.labelCellSize.TabIndex = 8;
            this.labelCellSize.Text = "Velikost buňky (px):";
            // 
            // numericUpDownCellSize
            // 
            this.numericUpDownCellSize.Location = new System.Drawing.Point(210, 142);
            this.numericUpDownCellSize.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownCellSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownCellSize.Name = "numericUpDownCellSize";
            this.numericUpDownCellSize.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownCellSize.TabIndex = 9;
            this.numericUpDownCellSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownCellSize.ValueChanged += new System.EventHandler(this.numericUpDownCellSize_ValueChanged);
            // 
            // labelInterval
            // 
            this.labelInterval.AutoSize = true;
            this.labelInterval.Location = new System.Drawing.Point(10, 172);
            this.labelInterval.Name = "labelInterval";
            this.labelInterval.Size = new System.Drawing.Size(126, 13);
            this.labelInterval.TabIndex = 10;
            this.labelInterval.Text = "Interval generací (ms):";
            // 
            // numericUpDownInterval
            // 
            this.numericUpDownInterval.Location = new System.Drawing.Point(210, 170);
            this.numericUpDownInterval.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDownInterval.Name = "numericUpDownInterval";
            this.numericUpDownInterval.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownInterval.TabIndex = 11;
            this.numericUpDownInterval.ValueChanged += new System.EventHandler(this.numericUpDownInterval_ValueChanged);
            // 
            // labelHistory
            // 
            this.labelHistory.AutoSize = true;
            this.labelHistory.Location = new System.Drawing.Point(10, 200);
            this.labelHistory.Name = "labelHistory";
            this.labelHistory.Size = new System.Drawing.Size(90, 13);
            this.labelHistory.TabIndex = 12;
            this.labelHistory.Text = "Délka historie:";
            // 
            // numericUpDownHistory
            // 
            this.numericUpDownHistory.Location = new System.Drawing.Point(210, 198);
            this.numericUpDownHistory.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericUpDownHistory.Minimum = new decimal(new int[] { 1, 0, 0, -2147483648 });
            this.numericUpDownHistory.Name = "numericUpDownHistory";
            this.numericUpDownHistory.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownHistory.TabIndex = 13;
            this.numericUpDownHistory.ValueChanged += new System.EventHandler(this.numericUpDownHistory_ValueChanged);
            // 
            // labelHistoryHint
            // 
            this.labelHistoryHint.AutoSize = true;
            this.labelHistoryHint.Location = new System.Drawing.Point(10, 224);
            this.labelHistoryHint.Name = "labelHistoryHint";
            this.labelHistoryHint.Size = new System.Drawing.Size(230, 13);
            this.labelHistoryHint.TabIndex = 14;
            this.labelHistoryHint.Text = "(-1 = bez omezení, 0 = historie vypnuta)";
            // 
            // checkBoxShowGrid
            // 
            this.checkBoxShowGrid.AutoSize = true;
            this.checkBoxShowGrid.Location = new System.Drawing.Point(12, 254);
            this.checkBoxShowGrid.Name = "checkBoxShowGrid";
            this.checkBoxShowGrid.Size = new System.Drawing.Size(120, 17);
            this.checkBoxShowGrid.TabIndex = 15;
            this.checkBoxShowGrid.Text = "Zobrazovat mřížku";
            this.checkBoxShowGrid.UseVisualStyleBackColor = true;
            this.checkBoxShowGrid.CheckedChanged += new System.EventHandler(this.checkBoxShowGrid_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(628, 572);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(709, 572);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Storno";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // Settings
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(796, 607);
            this.Controls.Add(this.groupBoxCells);
            this.Controls.Add(this.groupBoxBoard);
            this.Controls.Add(this.groupBoxRules);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Možnosti";
            this.groupBoxCells.ResumeLayout(false);
            this.groupBoxCells.PerformLayout();
            this.groupBoxRules.ResumeLayout(false);
            this.groupBoxRules.PerformLayout();
            this.panelRuleOneDimensional.ResumeLayout(false);
            this.panelRuleOneDimensional.PerformLayout();
            this.panelRuleTwoDimensional.ResumeLayout(false);
            this.panelRuleTwoDimensional.PerformLayout();
            this.groupBoxBoard.ResumeLayout(false);
            this.groupBoxBoard.PerformLayout();
            this.panelType.ResumeLayout(false);
            this.panelNeighbourhood.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCellSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownHistory)).EndInit();
            this.ResumeLayout(false);

        }

        #region Loading the state into the controls

        /// <summary>
        /// Fills every control from the edited state. Handlers are muted meanwhile, so loading
        /// changes nothing in the state.
        /// </summary>
        private void LoadState()
        {
            // Setting Checked or Value raises the change handlers; with the flag set they return
            // at once instead of writing values back or marking the cell types as changed.
            _updating = true;
            try
            {
                // Rows are added in list order, and AddCellRow places each one below those already
                // in the panel.
                foreach (Cell cell in _state.Cells)
                {
                    AddCellRow(cell);
                }

                radioButtonOneDimensional.Checked = _state.Type == AutomatType.ONEDIMENSIONAL;
                radioButtonTwoDimensional.Checked = _state.Type == AutomatType.TWODIMENSIONAL;
                radioButtonMoore.Checked = _state.Neighbourhood == AutomatNeighbourhoodType.Moore;
                radioButtonVonNeumann.Checked = _state.Neighbourhood == AutomatNeighbourhoodType.VonNeumann;

                // Values outside the bounds are shown clamped. In a one-dimensional automaton
                // Rows counts generations and can be larger than the bound.
                SetNumericValue(numericUpDownRows, _state.Rows);
                SetNumericValue(numericUpDownColumns, _state.Columns);
                SetNumericValue(numericUpDownCellSize, _state.CellSize);
                SetNumericValue(numericUpDownInterval, _state.Interval);
                SetNumericValue(numericUpDownHistory, _state.HistoryMaxCount);
                checkBoxShowGrid.Checked = _state.ShowGrid;

                // These build the rule editor from the state: FillCountComboBox reads the
                // neighbourhood, and RefreshCellComboBoxes preselects the first type in each box
                // so a rule can be added at once.
                FillCountComboBox();
                RefreshCellComboBoxes();
                RefreshRuleList();
            }
            finally
            {
                // Clearing the flag in finally keeps an exception during loading from leaving
                // every handler muted.
                _updating = false;
            }
            // These run after the flag is cleared: the first only sets Visible and Enabled, and
            // UpdateCellRowButtons mutes the handlers itself.
            UpdateTypeDependentControls();
            UpdateCellRowButtons();
        }

        private static void SetNumericValue(NumericUpDown numericUpDown, decimal value)
        {
            // Setting Value outside Minimum..Maximum throws ArgumentOutOfRangeException, hence the
            // clamp. For example, 1500 rows in a one-dimensional automaton show as 1000, and an
            // interval of -5 shows as 0.
            numericUpDown.Value = Math.Max(numericUpDown.Minimum, Math.Min(numericUpDown.Maximum, value));
        }

        /// <summary>
        /// Shows the rule editor of the current type and enables what only a two-dimensional
        /// automaton uses.
        /// </summary>
        private void UpdateTypeDependentControls()
        {
            bool twoDimensional = _state.Type == AutomatType.TWODIMENSIONAL;
            panelRuleOneDimensional.Visible = !twoDimensional;
            panelRuleTwoDimensional.Visible = twoDimensional;
            // Neighbourhood only affects two-dimensional rules, whose count box it limits through
            // FillCountComboBox.
            labelNeighbourhood.Enabled = twoDimensional;
            radioButtonMoore.Enabled = twoDimensional;
            radioButtonVonNeumann.Enabled = twoDimensional;
            // In a one-dimensional automaton the rows are the generations.
            labelRows.Enabled = twoDimensional;
            numericUpDownRows.Enabled = twoDimensional;
        }

        #endregion

        #region Cell types

        private Cell FindCell(int index)
        {
            // Index is the cell type's identifier, not its position in the list: positions shift
            // when a type is removed, while Index stays. Returns null when no type has the index.
            return _state.Cells.Find(cell => cell.Index == index);
        }

        /// <summary>
        /// Adds the row of controls for one cell type to the end of panelCells.
        /// </summary>
        private void AddCellRow(Cell cell)
        {
            // Every control name ends in cell.Index, which buttonAddCell_Click keeps unique, so
            // FindCellRowControl and LayoutCellRows can find the row and its controls again by
            // name.
            Panel row = new Panel();
            RadioButtonWithIndex radioButtonDefault = new RadioButtonWithIndex();
            TextBox textBoxTitle = new TextBox();
            ButtonWithIndex buttonColor = new ButtonWithIndex();
            ButtonWithIndex buttonRemoveCell = new ButtonWithIndex();
            row.SuspendLayout();
            // 
            // radioButtonDefault
            // 
            radioButtonDefault.Index = cell.Index;
            radioButtonDefault.Location = new System.Drawing.Point(20, 5);
            radioButtonDefault.Name = "radioButtonDefault" + cell.Index;
            radioButtonDefault.Size = new System.Drawing.Size(20, 20);
            radioButtonDefault.TabIndex = 0;
            // Checked is set before the handler is attached, so this line does not reach
            // radioButtonDefault_CheckedChanged. Each radio button lives in its own row panel, so
            // Windows Forms does not uncheck the others; the handler and UpdateCellRowButtons keep
            // a single one checked.
            radioButtonDefault.Checked = cell.IsDefault;
            radioButtonDefault.CheckedChanged += new System.EventHandler(this.radioButtonDefault_CheckedChanged);
            // 
            // textBoxTitle
            // 
            textBoxTitle.Location = new System.Drawing.Point(64, 5);
            textBoxTitle.Name = "textBoxTitle" + cell.Index;
            textBoxTitle.Size = new System.Drawing.Size(145, 20);
            textBoxTitle.TabIndex = 1;
            // A plain TextBox has no Index, so the cell's Index is kept boxed in Tag and unboxed
            // with (int) in textBoxTitle_TextChanged.
            textBoxTitle.Tag = cell.Index;
            // Set before TextChanged is attached, so filling the title counts as no edit.
            textBoxTitle.Text = cell.Title;
            textBoxTitle.TextChanged += new System.EventHandler(this.textBoxTitle_TextChanged);
            // 
            // buttonColor
            // 
            buttonColor.Index = cell.Index;
            // The button shows the cell's own Image object; buttonColor_Click assigns the new one
            // to both.
            buttonColor.Image = cell.Image;
            buttonColor.Location = new System.Drawing.Point(216, 2);
            buttonColor.Name = "buttonColor" + cell.Index;
            buttonColor.Size = new System.Drawing.Size(34, 26);
            buttonColor.TabIndex = 2;
            buttonColor.UseVisualStyleBackColor = true;
            buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // buttonRemoveCell
            // 
            buttonRemoveCell.Index = cell.Index;
            buttonRemoveCell.Location = new System.Drawing.Point(258, 3);
            buttonRemoveCell.Name = "buttonRemoveCell" + cell.Index;
            buttonRemoveCell.Size = new System.Drawing.Size(70, 23);
            buttonRemoveCell.TabIndex = 3;
            buttonRemoveCell.Text = "Odebrat";
            buttonRemoveCell.UseVisualStyleBackColor = true;
            buttonRemoveCell.Click += new System.EventHandler(this.buttonRemoveCell_Click);
            // 
            // row
            // 
            row.Controls.Add(radioButtonDefault);
            row.Controls.Add(textBoxTitle);
            row.Controls.Add(buttonColor);
            row.Controls.Add(buttonRemoveCell);
            row.Name = "panelCell" + cell.Index;
            row.Size = new System.Drawing.Size(332, CellRowHeight);
            // Controls.Count is the number of rows already present, which makes the new row the
            // last in position and in tab order.
            row.TabIndex = panelCells.Controls.Count;
            // AutoScrollPosition.Y is zero or negative when the panel is scrolled, and child
            // locations are relative to the visible area. Example: 3 rows, scrolled down by 20,
            // gives Y = 3 * 30 - 20 = 70, which is 90 in the scrolled content, directly below the
            // third row.
            row.Location = new System.Drawing.Point(0, panelCells.Controls.Count * CellRowHeight + panelCells.AutoScrollPosition.Y);
            row.ResumeLayout(false);
            row.PerformLayout();
            panelCells.Controls.Add(row);
        }

        private Control FindCellRowControl(string prefix, int index)
        {
            // Controls[string] returns null when no control has that name. Example: prefix
            // "buttonRemoveCell" and index 4 look up "panelCell4", then "buttonRemoveCell4" inside
            // it.
            Control row = panelCells.Controls["panelCell" + index];
            return row == null ? null : row.Controls[prefix + index];
        }

        /// <summary>
        /// Places the rows in the order of the cell types after a row was removed.
        /// </summary>
        private void LayoutCellRows()
        {
            // Walks the cell types in list order and counts only rows that exist, so the gap
            // closes. Example: with rows at 0, 30 and 60, removing the middle one moves the last
            // from 60 to 30.
            int position = 0;
            foreach (Cell cell in _state.Cells)
            {
                Control row = panelCells.Controls["panelCell" + cell.Index];
                if (row != null)
                {
                    row.Location = new Point(0, position * CellRowHeight + panelCells.AutoScrollPosition.Y);
                    row.TabIndex = position;
                    position++;
                }
            }
        }

        /// <summary>
        /// Checks the radio button of the default type only and lets every other type be removed.
        /// </summary>
        private void UpdateCellRowButtons()
        {
            // The previous flag is saved and restored rather than cleared, so a caller that was
            // already muted stays muted afterwards.
            bool updating = _updating;
            _updating = true;
            try
            {
                foreach (Cell cell in _state.Cells)
                {
                    RadioButton radioButtonDefault = FindCellRowControl("radioButtonDefault", cell.Index) as RadioButton;
                    if (radioButtonDefault != null && radioButtonDefault.Checked != cell.IsDefault)
                    {
                        // This raises radioButtonDefault_CheckedChanged, which returns at once
                        // while the flag is set.
                        radioButtonDefault.Checked = cell.IsDefault;
                    }
                    Control buttonRemoveCell = FindCellRowControl("buttonRemoveCell", cell.Index);
                    if (buttonRemoveCell != null)
                    {
                        // The default type's row cannot be removed through its own button.
                        buttonRemoveCell.Enabled = !cell.IsDefault;
                    }
                }
            }
            finally
            {
                _updating = updating;
            }
            // A rule needs cell types to choose from; without any, the combo boxes have no
            // selection.
            buttonAddRule.Enabled = _state.Cells.Count > 0;
        }

        /// <summary>
        /// Refills the cell combo boxes of the rule editor, keeping the chosen types where they
        /// still exist.
        /// </summary>
        private void RefreshCellComboBoxes()
        {
            ComboBoxCells[] comboBoxes =
            {
                comboBoxRuleFrom, comboBoxRuleLeft, comboBoxRuleRight, comboBoxRuleNeighbour, comboBoxRuleTo
            };
            foreach (ComboBoxCells comboBox in comboBoxes)
            {
                // The chosen type is taken before the list is handed over and matched back by
                // Index afterwards, so it is found again even if the box's items change.
                Cell selected = comboBox.SelectedItem as Cell;
                comboBox.Cells = _state.Cells;
                // Matching by Index follows a type whose position moved. Example: the chosen type
                // with Index 5 sits at position 2; after the type at position 0 is removed,
                // FindIndex gives 1.
                int position = selected == null ? -1 : _state.Cells.FindIndex(cell => cell.Index == selected.Index);
                // If the chosen type was removed, the box falls back to the first type; with no
                // types, -1 leaves it empty.
                if (position == -1 && _state.Cells.Count > 0)
                {
                    position = 0;
                }
                comboBox.SelectedIndex = position;
            }
        }

        /// <summary>
        /// A plain square bitmap of one colour, the image of a cell type.
        /// </summary>
        private static Image CreateCellImage(Color color)
        {
            // A new bitmap on each call, sized to match the 20x20 images ComboBoxCells draws.
            Bitmap bitmap = new Bitmap(CellImageSize, CellImageSize);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, 0, 0, CellImageSize, CellImageSize);
            }
            return bitmap;
        }

        /// <summary>
        /// The colour in the middle of a cell image, or null when there is no image.
        /// </summary>
        private static Color? GetImageColor(Image image)
        {
            if (image == null)
            {
                return null;
            }
            // Cell images are expected to come from CreateCellImage; for another Image type the
            // cast throws InvalidCastException. Reading the centre, (10, 10) for a 20x20 image,
            // gives the fill colour.
            Bitmap bitmap = (Bitmap)image;
            return bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
        }

        /// <summary>
        /// The first palette colour that no cell type has; after the palette, colours are
        /// generated until one is free.
        /// </summary>
        private Color GetFreeColor()
        {
            // Colours are compared as ARGB integers because Color equality also compares names, so
            // Color.Red would differ from an unnamed colour with the same components.
            HashSet<int> used = new HashSet<int>();
            foreach (Cell cell in _state.Cells)
            {
                Color? color = GetImageColor(cell.Image);
                if (color.HasValue)
                {
                    used.Add(color.Value.ToArgb());
                }
            }
            foreach (Color color in Palette)
            {
                if (!used.Contains(color.ToArgb()))
                {
                    return color;
                }
            }
            // Multiplying by an odd number is a bijection on 24 bits, so the generated colours
            // never repeat and the loop ends.
            for (int i = 1; ; i++)
            {
                // The alpha byte 255 makes the colour opaque; unchecked lets the product wrap
                // instead of throwing under checked arithmetic, and the mask keeps its low 24 bits
                // as RGB.
                Color color = Color.FromArgb(unchecked(255 << 24 | ((i * 0x9E3779) & 0xFFFFFF)));
                if (!used.Contains(color.ToArgb()))
                {
                    return color;
                }
            }
        }

        /// <summary>
        /// "Buňka n" with the first n from the count of types that no type is called yet.
        /// </summary>
        private string GetFreeTitle()
        {
            // Starting at Count + 1 keeps names short; the comparison is exact and case-sensitive.
            // Example: two types named "Buňka 1" and "Buňka 3" start the search at 3, which is
            // taken, so "Buňka 4" is returned.
            for (int number = _state.Cells.Count + 1; ; number++)
            {
                string title = "Buňka " + number;
                if (!_state.Cells.Exists(cell => cell.Title == title))
                {
                    return title;
                }
            }
        }

        private void buttonAddCell_Click(object sender, EventArgs e)
        {
            // Index is max + 1 rather than Count, because after removals Count can equal an
            // existing Index. Example: Indexes 0 and 2 remain after removing 1, so Count would
            // give 2, a duplicate, while max + 1 gives 3.
            Cell cell = new Cell
            {
                Index = _state.Cells.Count == 0 ? 0 : _state.Cells.Max(c => c.Index) + 1,
                Title = GetFreeTitle(),
                // The first type added becomes the default one.
                IsDefault = !_state.Cells.Exists(c => c.IsDefault),
                Image = CreateCellImage(GetFreeColor())
            };
            _state.Cells.Add(cell);
            _state.CellsRulesChanged = true;

            bool updating = _updating;
            _updating = true;
            try
            {
                AddCellRow(cell);
            }
            finally
            {
                _updating = updating;
            }
            // Sets the new row's radio and remove buttons, then adds the new type to every cell
            // combo box of the rule editor.
            UpdateCellRowButtons();
            RefreshCellComboBoxes();
        }

        private void buttonRemoveCell_Click(object sender, EventArgs e)
        {
            int index = ((ButtonWithIndex)sender).Index;
            Cell cell = FindCell(index);
            // The default type cannot be removed; its button is disabled.
            if (cell == null || cell.IsDefault)
            {
                return;
            }
            // Removing the cell type from the list first lets LayoutCellRows skip its row, so the
            // rows below it move up.
            _state.Cells.Remove(cell);
            // Rules that name the removed type could no longer be resolved.
            _state.Rules.RemoveAll(rule => RuleUsesCell(rule, index));
            _state.CellsRulesChanged = true;

            Control row = panelCells.Controls["panelCell" + index];
            if (row != null)
            {
                panelCells.Controls.Remove(row);
                // The row is removed from view now, but disposing it here would dispose the button
                // whose Click is still running.
                _removedCellRows.Add(row);
            }
            LayoutCellRows();
            UpdateCellRowButtons();
            RefreshCellComboBoxes();
            // Rules may have been dropped, so the list is rebuilt to keep its positions equal to
            // positions in _state.Rules.
            RefreshRuleList();
        }

        private static bool RuleUsesCell(Rule rule, int index)
        {
            // From and To are checked for every rule; the neighbour fields only for the two known
            // rule kinds, so a rule of another kind matches only through From or To.
            if (rule.FromIndex == index || rule.ToIndex == index)
            {
                return true;
            }
            OneDimensionalRule oneDimensionalRule = rule as OneDimensionalRule;
            if (oneDimensionalRule != null)
            {
                return oneDimensionalRule.LeftNeighbour == index || oneDimensionalRule.RightNeighbour == index;
            }
            TwoDimensionalRule twoDimensionalRule = rule as TwoDimensionalRule;
            if (twoDimensionalRule != null)
            {
                return twoDimensionalRule.Neighbour == index;
            }
            return false;
        }

        private void radioButtonDefault_CheckedChanged(object sender, EventArgs e)
        {
            RadioButtonWithIndex radioButton = (RadioButtonWithIndex)sender;
            // Only the newly checked button counts; unchecking follows from it.
            if (_updating || !radioButton.Checked)
            {
                return;
            }
            Cell newDefault = FindCell(radioButton.Index);
            if (newDefault == null)
            {
                return;
            }
            // Choosing the type that is already default changes nothing and sets no flag;
            // UpdateCellRowButtons still runs to resync the buttons.
            if (!newDefault.IsDefault)
            {
                foreach (Cell cell in _state.Cells)
                {
                    // The other rows' buttons are not unchecked by Windows Forms;
                    // UpdateCellRowButtons unchecks them from these flags.
                    cell.IsDefault = cell == newDefault;
                }
                _state.CellsRulesChanged = true;
            }
            UpdateCellRowButtons();
        }

        /// <summary>
        /// Runs on every keystroke, refreshing the combo boxes and rule descriptions each time. An
        /// empty title is kept, and GetCellTitle shows it as "(bez názvu)".
        /// </summary>
        private void textBoxTitle_TextChanged(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }
            TextBox textBox = (TextBox)sender;
            Cell cell = FindCell((int)textBox.Tag);
            if (cell == null || cell.Title == textBox.Text)
            {
                return;
            }
            cell.Title = textBox.Text;
            _state.CellsRulesChanged = true;
            RefreshCellComboBoxes();
            RefreshRuleList();
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            ButtonWithIndex button = (ButtonWithIndex)sender;
            Cell cell = FindCell(button.Index);
            if (cell == null)
            {
                return;
            }
            using (ColorDialog colorDialog = new ColorDialog())
            {
                Color? color = GetImageColor(cell.Image);
                if (color.HasValue)
                {
                    // The dialog opens on the type's current colour.
                    colorDialog.Color = color.Value;
                }
                if (colorDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The cell gets a new image; the button still holds the old one until the line
                // below.
                cell.Image = CreateCellImage(colorDialog.Color);
            }
            button.Image = cell.Image;
            _state.CellsRulesChanged = true;
            RefreshCellComboBoxes();
        }

        #endregion

        #region Rules

        private string GetCellTitle(int index)
        {
            Cell cell = FindCell(index);
            if (cell == null)
            {
                // "?" stands for an index with no cell type.
                return "?";
            }
            return string.IsNullOrEmpty(cell.Title) ? "(bez názvu)" : cell.Title;
        }

        /// <summary>
        /// A readable description of a rule, e.g. "Buňka A -> Buňka B, sousedé: 3x Buňka B".
        /// </summary>
        private string DescribeRule(Rule rule)
        {
            // Example of a one-dimensional rule: "A -> B, sousedé: vlevo C, vpravo D".
            string text = GetCellTitle(rule.FromIndex) + " -> " + GetCellTitle(rule.ToIndex);
            OneDimensionalRule oneDimensionalRule = rule as OneDimensionalRule;
            if (oneDimensionalRule != null)
            {
                return text + ", sousedé: vlevo " + GetCellTitle(oneDimensionalRule.LeftNeighbour) +
                    ", vpravo " + GetCellTitle(oneDimensionalRule.RightNeighbour);
            }
            TwoDimensionalRule twoDimensionalRule = rule as TwoDimensionalRule;
            if (twoDimensionalRule != null)
            {
                // A negative count means any number of neighbours; item 0 of the count box gives
                // -1 in buttonAddRule_Click.
                if (twoDimensionalRule.NeigboursCount < 0)
                {
                    return text + ", sousedé: libovolný počet " + GetCellTitle(twoDimensionalRule.Neighbour);
                }
                return text + ", sousedé: " + twoDimensionalRule.NeigboursCount + "x " + GetCellTitle(twoDimensionalRule.Neighbour);
            }
            return text;
        }

        /// <summary>
        /// Lists the rules in their order, which is the order they are tried in; the position in
        /// the list is the position in the state's rules.
        /// </summary>
        private void RefreshRuleList()
        {
            int selected = listBoxRules.SelectedIndex;
            listBoxRules.BeginUpdate();
            listBoxRules.Items.Clear();
            foreach (Rule rule in _state.Rules)
            {
                listBoxRules.Items.Add(DescribeRule(rule));
            }
            // The selection is restored by position and clamped. Example: 5 rules with the last
            // one selected (4), then one removed: Min(4, 3) = 3 selects the new last rule. -1
            // stays -1, which also holds for an empty list.
            listBoxRules.SelectedIndex = Math.Min(selected, listBoxRules.Items.Count - 1);
            listBoxRules.EndUpdate();
        }

        /// <summary>
        /// Item 0 is "any number" (-1), item n + 1 is n neighbours; Moore has up to 8, von
        /// Neumann up to 4.
        /// </summary>
        private void FillCountComboBox()
        {
            int selected = comboBoxRuleCount.SelectedIndex;
            // Items total maximum + 2: 10 for Moore, 6 for von Neumann.
            int maximum = _state.Neighbourhood == AutomatNeighbourhoodType.Moore ? 8 : 4;
            comboBoxRuleCount.BeginUpdate();
            comboBoxRuleCount.Items.Clear();
            comboBoxRuleCount.Items.Add("libovolný počet");
            for (int count = 0; count <= maximum; count++)
            {
                comboBoxRuleCount.Items.Add(count.ToString());
            }
            // The old selection is kept if it still exists. Example: item 9 (8 neighbours) chosen,
            // then switching to von Neumann leaves 6 items, so the box resets to item 0, any
            // number.
            comboBoxRuleCount.SelectedIndex = selected >= 0 && selected < comboBoxRuleCount.Items.Count ? selected : 0;
            comboBoxRuleCount.EndUpdate();
        }

        private void buttonAddRule_Click(object sender, EventArgs e)
        {
            Cell from = comboBoxRuleFrom.SelectedItem as Cell;
            Cell to = comboBoxRuleTo.SelectedItem as Cell;
            // A box has no selection when there are no cell types, and then nothing is added.
            if (from == null || to == null)
            {
                return;
            }
            // Rule indexes are max + 1 for the same reason as cell indexes: after removals Count
            // could repeat an existing one.
            int index = _state.Rules.Count == 0 ? 0 : _state.Rules.Max(r => r.Index) + 1;
            Rule rule;
            if (_state.Type == AutomatType.ONEDIMENSIONAL)
            {
                Cell left = comboBoxRuleLeft.SelectedItem as Cell;
                Cell right = comboBoxRuleRight.SelectedItem as Cell;
                if (left == null || right == null)
                {
                    return;
                }
                rule = new OneDimensionalRule(from.Index, to.Index, left.Index, right.Index, index, _state.Cells);
            }
            else
            {
                Cell neighbour = comboBoxRuleNeighbour.SelectedItem as Cell;
                if (neighbour == null || comboBoxRuleCount.SelectedIndex < 0)
                {
                    return;
                }
                // Item 0 gives -1, any number; item 4 gives 3 neighbours. The largest item, 9,
                // gives 8, which fits an sbyte.
                sbyte count = (sbyte)(comboBoxRuleCount.SelectedIndex - 1);
                rule = new TwoDimensionalRule(from.Index, to.Index, neighbour.Index, count, index, _state.Cells);
            }
            _state.Rules.Add(rule);
            _state.CellsRulesChanged = true;
            RefreshRuleList();
            // Add appends, so the new rule is the last item.
            listBoxRules.SelectedIndex = listBoxRules.Items.Count - 1;
        }

        private void buttonRemoveRule_Click(object sender, EventArgs e)
        {
            int selected = listBoxRules.SelectedIndex;
            // List positions equal positions in _state.Rules, as RefreshRuleList adds the
            // descriptions in order.
            if (selected < 0 || selected >= _state.Rules.Count)
            {
                return;
            }
            _state.Rules.RemoveAt(selected);
            _state.CellsRulesChanged = true;
            RefreshRuleList();
        }

        #endregion

        #region Board settings

        private void radioButtonType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            // Checking one button also unchecks the other, which raises this handler a second
            // time; that call is ignored.
            if (_updating || !radioButton.Checked)
            {
                return;
            }
            AutomatType type = radioButton == radioButtonOneDimensional ? AutomatType.ONEDIMENSIONAL : AutomatType.TWODIMENSIONAL;
            if (_state.Type != type)
            {
                _state.Type = type;
                // Every rule is used as a rule of the automaton's type, so the other kind goes.
                int removed = type == AutomatType.ONEDIMENSIONAL
                    ? _state.Rules.RemoveAll(rule => !(rule is OneDimensionalRule))
                    : _state.Rules.RemoveAll(rule => !(rule is TwoDimensionalRule));
                // Switching type alone sets no flag; only dropped rules count as a change of
                // rules.
                if (removed > 0)
                {
                    _state.CellsRulesChanged = true;
                    RefreshRuleList();
                }
            }
            // Runs even when the type stays the same, which keeps the panels in line with the
            // state.
            UpdateTypeDependentControls();
        }

        private void radioButtonNeighbourhood_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            if (_updating || !radioButton.Checked)
            {
                return;
            }
            _state.Neighbourhood = radioButton == radioButtonMoore ? AutomatNeighbourhoodType.Moore : AutomatNeighbourhoodType.VonNeumann;
            // Refills the count box so the offered counts match the new neighbourhood's maximum.
            FillCountComboBox();
        }

        private void numericUpDownRows_ValueChanged(object sender, EventArgs e)
        {
            // In a one-dimensional automaton Rows counts the generations and is left alone.
            if (!_updating && _state.Type == AutomatType.TWODIMENSIONAL)
            {
                _state.Rows = (int)numericUpDownRows.Value;
            }
        }

        private void numericUpDownColumns_ValueChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                _state.Columns = (int)numericUpDownColumns.Value;
            }
        }

        private void numericUpDownCellSize_ValueChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                // The cast to byte cannot overflow because the box's maximum is 100.
                _state.CellSize = (byte)numericUpDownCellSize.Value;
            }
        }

        private void numericUpDownInterval_ValueChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                _state.Interval = (int)numericUpDownInterval.Value;
            }
        }

        private void numericUpDownHistory_ValueChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                // A negative value stored here follows the hint label's meaning for the history
                // length.
                _state.HistoryMaxCount = (int)numericUpDownHistory.Value;
            }
        }

        private void checkBoxShowGrid_CheckedChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                _state.ShowGrid = checkBoxShowGrid.Checked;
            }
        }

        /// <summary>
        /// Writes the board settings once more: reading Value takes over a number that was typed
        /// but not yet confirmed.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The same guard as in numericUpDownRows_ValueChanged: in a one-dimensional automaton
            // the clamped box value must not overwrite the generation count.
            if (_state.Type == AutomatType.TWODIMENSIONAL)
            {
                _state.Rows = (int)numericUpDownRows.Value;
            }
            _state.Columns = (int)numericUpDownColumns.Value;
            _state.CellSize = (byte)numericUpDownCellSize.Value;
            _state.Interval = (int)numericUpDownInterval.Value;
            _state.HistoryMaxCount = (int)numericUpDownHistory.Value;
            // Type and neighbourhood need no second write, since radio buttons take no typed input
            // and their handlers have already stored them.
            _state.ShowGrid = checkBoxShowGrid.Checked;
        }

        #endregion
    }
}
