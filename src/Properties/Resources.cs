/*
 * Exposes named bitmaps from the assembly's embedded resource set through one ResourceManager that
 * is created on first use. Each property looks its name up on every access and casts the result to
 * Bitmap.
 */
using System.Drawing;
using System.Resources;

namespace AutomatGenerator.Properties
{
    /// <summary>
    /// The bitmaps of the menu and toolbar, read from Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on the first access and then reused by every property.
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("AutomatGenerator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        private static Bitmap GetBitmap(string name)
        {
            // GetObject returns null for an unknown name, which the cast passes on as null; a
            // resource that is not a Bitmap makes the cast throw InvalidCastException.
            return (Bitmap)ResourceManager.GetObject(name);
        }

        internal static Bitmap InsertPictureHS { get { return GetBitmap("InsertPictureHS"); } }
        internal static Bitmap PlayHS { get { return GetBitmap("PlayHS"); } }
        internal static Bitmap PauseHS { get { return GetBitmap("PauseHS"); } }
        internal static Bitmap Edit_UndoHS { get { return GetBitmap("Edit_UndoHS"); } }
        internal static Bitmap Edit_RedoHS { get { return GetBitmap("Edit_RedoHS"); } }
        internal static Bitmap DataContainer_MoveFirstHS { get { return GetBitmap("DataContainer_MoveFirstHS"); } }
        internal static Bitmap DataContainer_MoveLastHS { get { return GetBitmap("DataContainer_MoveLastHS"); } }
        internal static Bitmap DeleteHS { get { return GetBitmap("DeleteHS"); } }
        internal static Bitmap PropertiesHS { get { return GetBitmap("PropertiesHS"); } }
        internal static Bitmap Help { get { return GetBitmap("Help"); } }
    }
}
