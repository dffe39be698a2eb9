/*
 * Gives static access to three resource sets embedded in the plug-in assembly, for strings, images
 * and GUID strings, each created once in the static constructor.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace Brivelin.PlugIns.ItemList
{
    public sealed class ResourceHelper
    {
        static ResourceHelper()
        {
            ResourceHelper.StringsManager = new ResourceManager("Brivelin.PlugIns.ItemList.Resources.Strings", typeof(ResourceHelper).Assembly);
            ResourceHelper.ImagesManager = new ResourceManager("Brivelin.PlugIns.ItemList.Resources.Images", typeof(ResourceHelper).Assembly);
            ResourceHelper.GuidsManager = new ResourceManager("Brivelin.PlugIns.ItemList.Resources.Guids", typeof(ResourceHelper).Assembly);			
        }

        public static Bitmap LoadBitmap( string name )
        {
            // The named resource must be an Image; a new Bitmap copy of it is returned.
            return new Bitmap( ( Image ) ImagesManager.GetObject( name ) );
        }

        public static string GetString( string name )
        {
            return StringsManager.GetString( name );
        }

        public static Guid GetGuid( string guidName )
        {
            // The resource string must be in a format the Guid constructor accepts.
            return new Guid( GuidsManager.GetString( guidName ) );
        }

        #region Member Variables

        static ResourceManager StringsManager;
        static ResourceManager ImagesManager;
        static ResourceManager GuidsManager;

        #endregion
    }
}
