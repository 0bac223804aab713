/*
 * Exposes three bitmaps from the assembly's embedded Zennolia.Properties.Resources resources; the
 * ResourceManager is created on first access, and each property looks up its image by name on
 * every read.
 */
using System.Drawing;
using System.Resources;

namespace Zennolia.Properties
{
    /// <summary>The images of Resources.resx that the designers name.</summary>
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager => resourceMan ?? (resourceMan = new ResourceManager("Zennolia.Properties.Resources", typeof(Resources).Assembly));

        internal static Bitmap icons8_add_20 => (Bitmap)ResourceManager.GetObject("icons8_add_20");
        internal static Bitmap icons8_copy_20 => (Bitmap)ResourceManager.GetObject("icons8_copy_20");
        internal static Bitmap icons8_view_20 => (Bitmap)ResourceManager.GetObject("icons8_view_20");
    }
}
