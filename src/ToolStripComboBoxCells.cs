/*
 * A tool-strip combo box that lists Cell objects and draws each one itself as a thumbnail with its
 * title. Setting Cells replaces all items in one update.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace AutomatGenerator
{
    public class ToolStripComboBoxCells : ToolStripComboBox
    {
        private List<Cell> _cells;
        public List<Cell> Cells
        {
            get { return _cells; }
            set
            {
                _cells = value;
                this.BeginUpdate();
                this.Items.Clear();
                // A null list leaves the box empty while Cells still returns null.
                if (value != null)
                    this.Items.AddRange(value.ToArray());
                this.EndUpdate();
            }
        }

        public ToolStripComboBoxCells()
        {
            var cb = (ComboBox)this.Control;
            // Variable owner drawing makes MeasureItem and DrawItem below size and paint every
            // entry.
            cb.DrawMode = DrawMode.OwnerDrawVariable;
            // Mono sizes the drop-down of a variable-height list by ItemHeight.
            cb.ItemHeight = MainForm.ComboBoxCellsItemHeight;
            this.DropDownHeight = 172;
            this.DropDownWidth = 200;
            // DropDownList blocks free text, so only listed cells can be chosen.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.DrawItem += new DrawItemEventHandler(ComboBoxCells_DrawItem);
            cb.MeasureItem += new MeasureItemEventHandler(ComboBoxCells_MeasureItem);
        }

        void ComboBoxCells_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            // The ComboBoxEdit flag marks the closed box's own face, which gets the title only.
            // Drop-down rows get the full layout. Index -1 means nothing is selected, so only the
            // background and focus rectangle are drawn.
            if ((e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit && e.Index > -1)
            {
                var cell = this.Items[e.Index] as Cell;
                // A gray 22-pixel square six pixels in from the corner, with the 20-pixel image
                // inset one pixel, forms a frame. The title starts at 34, just past the square.
                e.Graphics.FillRectangle(System.Drawing.Brushes.Gray, new System.Drawing.Rectangle(e.Bounds.Left + 6, e.Bounds.Top + 6, 22, 22));
                e.Graphics.DrawImage(cell.Image, new System.Drawing.Rectangle(e.Bounds.Left + 7, e.Bounds.Top + 7, 20, 20));
                using (var brush = new System.Drawing.SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(cell.Title, e.Font, brush, e.Bounds.Left + 34, e.Bounds.Top + 10);
            }
            else if (e.Index > -1)
            {
                var cell = this.Items[e.Index] as Cell;
                using (var brush = new System.Drawing.SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(cell.Title, e.Font, brush, e.Bounds.Left, e.Bounds.Top);
            }

            e.DrawFocusRectangle();
        }

        void ComboBoxCells_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // 34 is the six-pixel top margin, the 22-pixel square and a matching six-pixel bottom
            // margin.
            e.ItemHeight = 34;
        }
    }
}
