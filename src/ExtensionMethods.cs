/*
 * Extension helpers for AutomatCore's Cell-array grids, for converting System.Drawing images to
 * and from bytes and Base64, for comparing bytes and grids, and for copying arrays, lists and
 * serializable objects. The image helpers use the TypeDescriptor converter for Image to produce
 * the bytes that ToBase64 encodes and the image Equals compares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;

namespace AutomatGenerator
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Appends rows without clearing the list first, so call it on an empty list; the new cells
        /// are null.
        /// </summary>
        public static void InitializeGrid(this List<Cell[]> mesh, int rows, int columns)
        {
            for (int i = 0; i < rows; i++)
            {
                mesh.Add(new Cell[columns]);
            }
        }

        public static void AddRow(this List<Cell[]> mesh, int columns)
        {
            mesh.Add(new Cell[columns]);
        }

        public static string ToBase64(this System.Drawing.Image image)
        {
            return Convert.ToBase64String(image.ToBytes());
        }

        /// <summary>
        /// The byte format is whatever the component-model converter registered for Image produces;
        /// none is chosen here.
        /// </summary>
        public static byte[] ToBytes(this System.Drawing.Image image)
        {
            var converter = TypeDescriptor.GetConverter(typeof(System.Drawing.Image));
            return (byte[])converter.ConvertTo(image, typeof(byte[]));
        }

        /// <summary>
        /// Copies the bytes into a second stream that is rewound before the image is read from it.
        /// </summary>
        public static System.Drawing.Image ToImage(this byte[] bytes)
        {
            var data = new MemoryStream(bytes);
            var output = new MemoryStream();
            output.Write(data.ToArray(), 0, (int)data.Length);
            output.Position = 0;
            return System.Drawing.Image.FromStream(output);
        }

        /// <summary>
        /// Two images count as equal when their converter bytes match byte for byte.
        /// </summary>
        public static bool Equals(this System.Drawing.Image image, System.Drawing.Image otherImage)
        {
            var array = image.ToBytes();
            var otherArray = otherImage.ToBytes();
            return array.BytesEquals(otherArray);
        }

        /// <summary>
        /// The same reference, including both being null, counts as equal. One null, or a
        /// difference in length, counts as not equal.
        /// </summary>
        public static bool BytesEquals(this byte[] b1, byte[] b2)
        {
            if (b1 == b2) return true;
            if (b1 == null || b2 == null) return false;
            if (b1.Length != b2.Length) return false;
            for (int i = 0; i < b1.Length; i++)
                if (b1[i] != b2[i]) return false;
            return true;
        }

        /// <summary>
        /// Compares the cells flattened row by row, so row boundaries are ignored: a 2x3 grid and a
        /// 3x2 grid holding the same six cells in order are equal.
        /// </summary>
        public static bool Equals(this List<Cell[]> list, List<Cell[]> otherList)
        {
            return list.SelectMany(row => row).SequenceEqual(otherList.SelectMany(row => row));
        }

        /// <summary>
        /// Clones each item through ICloneable into a new List; for a list of Cell arrays each row
        /// array is copied shallowly.
        /// </summary>
        public static IList<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
        {
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }

        /// <summary>
        /// Takes the first count elements; a count larger than the array length throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Cell[] Copy(this Cell[] cells, int count)
        {
            var result = new Cell[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = cells[i];
            }
            return result;
        }

        /// <summary>
        /// Resizes to count, padding with cell: [a, b] with count 4 and cell x gives [a, b, x, x],
        /// and a smaller count truncates.
        /// </summary>
        public static Cell[] Add(this Cell[] cells, int count, Cell cell)
        {
            var result = new Cell[count];
            for (int i = 0; i < count; i++)
            {
                if (i > cells.Count() - 1)
                {
                    result[i] = cell;
                }
                else
                {
                    result[i] = cells[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Round-trips the object through BinaryFormatter, so the whole object graph must be
        /// serializable.
        /// </summary>
        public static T DeepClone<T>(this T obj)
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
