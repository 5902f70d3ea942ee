using System;
using System.Drawing;
using System.Xml.Serialization;

namespace AutomatGenerator
{
    /// <summary>
    /// A cell type: its unique index, title, the image it is drawn with and whether it is the
    /// default cell. The image is written to XML as bytes.
    /// </summary>
    [Serializable]
    public class Cell : ICloneable, IEquatable<Cell>
    {
        public int Index { get; set; }

        public string Title { get; set; }

        public bool IsDefault { get; set; }

        [XmlIgnore]
        public Image Image { get; set; }

        [XmlElement("Image")]
        public byte[] ImageSerialized
        {
            get { return Image == null ? null : Image.ToBytes(); }
            set { Image = value == null ? null : value.ToImage(); }
        }

        public object Clone()
        {
            return new Cell
            {
                Index = Index,
                Title = Title,
                IsDefault = IsDefault,
                Image = Image == null ? null : Image.Clone() as Image
            };
        }

        /// <summary>
        /// Compares by value: index, title, default flag and the image's bytes.
        /// </summary>
        public bool Equals(Cell other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;

            return Index == other.Index &&
                   Title == other.Title &&
                   IsDefault == other.IsDefault &&
                   (Image == other.Image || (Image != null && other.Image != null && ExtensionMethods.Equals(Image, other.Image)));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Cell);
        }

        public override int GetHashCode()
        {
            return Index.GetHashCode() ^ (Title == null ? 0 : Title.GetHashCode());
        }
    }
}
