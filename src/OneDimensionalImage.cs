/*
 * Holds an image together with its row count and a drawing flag; the parameterless constructor
 * starts with no image and zero rows.
 */
using System.Windows.Forms;
using System.Drawing;

namespace AutomatGenerator
{
    class OneDimensionalImage
    {
        public Image Image { get; set; }
        public int RowsInImage { get; set; }
        public bool IsDrawing { get; set; }

        public OneDimensionalImage()
            : this(0)
        {
        }

        public OneDimensionalImage(int rowsInImage)
        {
            this.Image = null;
            this.RowsInImage = rowsInImage;
            this.IsDrawing = false;
        }
    }
}
