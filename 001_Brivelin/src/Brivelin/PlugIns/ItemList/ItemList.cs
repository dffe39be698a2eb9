/*
 * Registers one menu entry with the host and, when it is chosen, builds and writes an item list
 * report of the document's mesh objects. Initialize hooks the entry to
 * GenerateReport_MenuEntryEventHandler. The handler reuses the ItemListReportData already stored
 * among the document's data objects, or makes a new one, and shows its dialog. On OK it collects
 * objects with ObjectListBuilder for the chosen search option and passes them to
 * ItemListReportWriter. Name, description and author come from string resources, and the version
 * comes from the plug-in assembly.
 */
using System;
using System.Text;
using System.Data;
using System.Windows.Forms;

using Brivelin.CyPlugIn;
using Brivelin.CyGUI.Base;
using Brivelin.CyCore;
using Brivelin.CyCore.Export;
using Brivelin.CyCore.Collections;
using Brivelin.CyCore.Graphics3D;
using Brivelin.CyCore.PlugIn;
using Brivelin.CyUtil.IO;
using Brivelin.CyVisu.Files;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Model;
using Brivelin.CyAEC.Walls;
using ItemListSupport;

namespace Brivelin.PlugIns.ItemList
{
    public class ItemList : IPlugIn
    {
        /// <summary>
        /// Fills the shared static image list; Clear runs first because every new instance repeats
        /// this, so the two images end up at indexes 0 and 1 each time.
        /// </summary>
        public ItemList()
        {
            //loading images
            m_imageList.TransparentColor = System.Drawing.Color.Magenta;
            m_imageList.Images.Clear();
            // Magenta pixels in the bitmaps count as transparent, and Add returns the index the
            // new image got in the list.
            SpreadsheetImageIndex = m_imageList.Images.Add( ResourceHelper.LoadBitmap("imgItemList"), m_imageList.TransparentColor );
            SpreadsheetDialogImageIndex = m_imageList.Images.Add(ResourceHelper.LoadBitmap("imgItemListDialog"), m_imageList.TransparentColor);
        }

        #region IPlugIn Member

        public void Initialize(IPlugInHost plugInHost)
        {
            // Choosing this entry calls the handler below with the active view and the entry's id.
            PlugInMenuEntry iListMenuEntry = new PlugInMenuEntry(this, ResourceHelper.GetString("menuMeshObjectExport"), MenuCategories.CYMIC_INTERFACE, SubMenuCategories.CMI_TABLE, new MenuEntryEventHandler(GenerateReport_MenuEntryEventHandler), -1, null );
            plugInHost.MenuAddEntry( iListMenuEntry );
        }

        private void GenerateReport_MenuEntryEventHandler( IView view, string menuId )
        {

            //initialize list
            TypeList includedTypes = new TypeList(1);
            // Only objects whose runtime type is exactly BMeshObject are collected, because
            // ObjectListBuilder compares types with ==, so subclasses are left out.
            includedTypes.Add ( typeof(BMeshObject) );

            ObjectListBuilder iListSearch = new ObjectListBuilder( includedTypes, view.Document );
            ItemListReportData iListReportData = new ItemListReportData();

            //check for iListReport
            bool iListReportExists = false;
            // Reusing the first stored ItemListReportData keeps the dialog settings with the
            // document between runs; the exact-type check skips subclasses.
            foreach (CyDialogData objData in view.Document.DataObjects)
            {
                if (objData.GetType() == typeof(ItemListReportData))
                {
                    iListReportData = objData as ItemListReportData;
                    iListReportExists = true;
                    break;
                }
            }

            System.Windows.Forms.DialogResult result = iListReportData.ShowDialog();

            // Only a newly created object is stored, and only on OK, so the document keeps a
            // single item list data object and a cancelled first run leaves it unchanged.
            if (result == System.Windows.Forms.DialogResult.OK && iListReportExists == false)
            {
                view.Document.DataObjects.Add(iListReportData);    
            }

            // Nothing is written when the dialog is cancelled; on OK the object list is gathered
            // with the search option chosen in the dialog.
            if (result != System.Windows.Forms.DialogResult.OK)
                return;
            // The parameterless Write comes from the base writer; ItemListReportWriter overrides
            // only the ExportMode overload.
            ItemListReportWriter iListWriter = new ItemListReportWriter(iListSearch.GetObjectList(iListReportData.SearchOptions), iListReportData, true);
            iListWriter.Write(); 

        }

        #endregion

        #region ICyxObject Member

        public void Dispose()
        {}

        public string Description
        {
            get { return m_PlugInDescription; }
        }

        public string Author
        {
            get { return m_PlugInAuthor; }
        }

        public string Name
        {
            get { return m_PlugInName; }
        }

        public string Version
        {
            get
            {
                return m_PlugInVersion;
            }
        }

        #endregion

        #region member variables

        // ResourceHelper to load embedded resources
        private readonly string m_PlugInName        = ResourceHelper.GetString("strPlugInName");
        private readonly string m_PlugInDescription = ResourceHelper.GetString("strPlugInDescription");
        private readonly string m_PlugInAuthor      = ResourceHelper.GetString("strPlugInAuthor");
        /// <summary>
        /// Read from the executing assembly, so this is the plug-in assembly's own version number
        /// in dotted form.
        /// </summary>
        private readonly string m_PlugInVersion     = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// Static, so all instances share one list and the indexes below.
        /// </summary>
        private static ImageList m_imageList = new ImageList();
        private static int SpreadsheetImageIndex;
        private static int SpreadsheetDialogImageIndex;

        #endregion
    }
}
