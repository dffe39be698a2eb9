/*
 * Reads strings, images and guids from three embedded resource sets of this assembly. Each set is
 * opened once in the static constructor and is shared by all later calls.
 */
using System.Resources;
using System;
using System.Drawing;


namespace Brivelin.PlugIns.SurfaceEditor
{
    public sealed class ResourceHelper
    {
        private static ResourceManager s_stringManager;
        private static ResourceManager s_bitmapManager;
        private static ResourceManager s_guidManager;

        static ResourceHelper()
        {
            s_stringManager = new ResourceManager("Brivelin.PlugIns.SurfaceEditor.Resources.Strings", typeof(ResourceHelper).Assembly);
            s_bitmapManager = new ResourceManager("Brivelin.PlugIns.SurfaceEditor.Resources.Images", typeof(ResourceHelper).Assembly);
            s_guidManager = new ResourceManager("Brivelin.PlugIns.SurfaceEditor.Resources.Guids", typeof(ResourceHelper).Assembly);
        }

        public static Bitmap LoadBitmap(string name)
        {
            // Wraps the stored image in a new Bitmap, so each caller gets its own instance.
            return new Bitmap((Image)s_bitmapManager.GetObject(name));
        }

        public static string GetString(string name)
        {
            return s_stringManager.GetString(name);
        }

        public static Guid GetGuid(string guidName)
        {
            // The guid is stored as a string and parsed on each call; a missing or malformed entry
            // makes the Guid constructor throw.
            return new Guid(s_guidManager.GetString(guidName));
        }
    }
}
