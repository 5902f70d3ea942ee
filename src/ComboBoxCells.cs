using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AutomatGenerator
{
    /// <summary>
    /// A Software component class that simplifies the selection of cells
    /// </summary>
    public class ComboBoxCells : ComboBox
    {
        /// <summary>
        /// List of available cells
        /// </summary>
        private List<Cell> _cells;

        /// <summary>
        /// List of available cells
        /// </summary>
        public List<Cell> Cells
        {
            get
            {
                return _cells;
            }

            set
            {
                _cells = value;
                // BeginUpdate and EndUpdate bracket the refill so the list is not redrawn once per
                // added cell.
                BeginUpdate();
                Items.Clear();
                // Assigning null leaves the list empty rather than throwing.
                if (value != null)
                {
                    Items.AddRange(value.ToArray());
                }
                EndUpdate();
            }
        }

        /// <summary>
        /// Custom object constructor
        /// </summary>
        public ComboBoxCells()
        {
            // Owner drawing with variable height makes the control raise MeasureItem and DrawItem,
            // which supply the icon and title layout.
            this.DrawMode = DrawMode.OwnerDrawVariable;
            // Mono sizes the drop-down of a variable-height list by ItemHeight.
            this.ItemHeight = MainForm.ComboBoxCellsItemHeight;
            this.DropDownHeight = 172;
            this.DropDownWidth = 200;
            // DropDownList forbids typed text, so the selection is always one of the cells.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawItem += ComboBoxCells_DrawItem;
            this.MeasureItem += ComboBoxCells_MeasureItem;
        }

        /// <summary>
        /// Item drawing method
        /// </summary>
        /// <param name="sender">Event initiator</param>
        /// <param name="e">Event data</param>
        private void ComboBoxCells_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Full rows with an icon are drawn only in the drop-down; the closed edit area gets
            // the title alone, and index -1 means no item to draw.
            if ((e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit && e.Index > -1)
            {
                Cell cell = Items[e.Index] as Cell;
                // The gray 22x22 square sits one pixel outside the 20x20 image on each side,
                // forming a frame.
                e.Graphics.FillRectangle(Brushes.Gray, new Rectangle(e.Bounds.Left + 6, e.Bounds.Top + 6, 22, 22));
                e.Graphics.DrawImage(cell.Image, new Rectangle(e.Bounds.Left + 7, e.Bounds.Top + 7, 20, 20));
                using (var brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(cell.Title, e.Font, brush, e.Bounds.Left + 34, e.Bounds.Top + 10);
            }
            else if (e.Index > -1)
            {
                Cell cell = Items[e.Index] as Cell;
                using (var brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(cell.Title, e.Font, brush, e.Bounds.Left, e.Bounds.Top);
            }

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Method of determining the height of the object
        /// </summary>
        /// <param name="sender">Event initiator</param>
        /// <param name="e">Event data</param>
        private void ComboBoxCells_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // 34 pixels fits the 6-pixel margin plus the 22-pixel framed icon plus a 6-pixel
            // margin below.
            e.ItemHeight = 34;
        }
    }
}
