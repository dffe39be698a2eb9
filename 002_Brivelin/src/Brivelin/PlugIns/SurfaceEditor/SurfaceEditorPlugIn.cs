/*
 * Registers three menu entries with the host when Initialize runs: one opens the plant report
 * dialog and writes the report only if it is closed with OK, and the other two make a new surface
 * tool the view's active tool. Each tool gets the view's document. The name, description and
 * author are read from embedded resource strings when the plug-in is constructed; the version
 * comes from the executing assembly.
 */
using System.Windows.Forms;
using Brivelin.CyPlugIn;
using Brivelin.CyCore;
using Brivelin.CyCore.Export;
using Brivelin.CyCore.PlugIn;
using Brivelin.PlugIns.SurfaceEditor.Tools;
using ReportExport;

namespace Brivelin.PlugIns.SurfaceEditor
{
    /// <summary>
    /// Plug-in entry point; registers the plants' parts list export and the two surface tools.
    /// </summary>
    public class SurfaceEditorPlugIn : IPlugIn
    {
        #region IPlugIn Member

        public void Initialize(IPlugInHost plugInHost)
        {
            // The export entry goes under the interface table submenu, while both tool entries
            // share the tools' surface submenu.
            plugInHost.MenuAddEntry(new PlugInMenuEntry(this, ResourceHelper.GetString("menuPlantExport"), MenuCategories.CYMIC_INTERFACE, SubMenuCategories.CMI_TABLE, new MenuEntryEventHandler(ExportPlants_MenuEntryEventHandler), -1, null));
            plugInHost.MenuAddEntry(new PlugInMenuEntry(this, ResourceHelper.GetString("menuSurfaceRectangle"), MenuCategories.CYMIC_TOOLS, SubMenuCategories.CMI_SURFACE, new MenuEntryEventHandler(SurfaceRectangle_MenuEntryEventHandler), -1, null));
            plugInHost.MenuAddEntry(new PlugInMenuEntry(this, ResourceHelper.GetString("menuSnapArea"), MenuCategories.CYMIC_TOOLS, SubMenuCategories.CMI_SURFACE, new MenuEntryEventHandler(SnapArea_MenuEntryEventHandler), -1, null));
        }

        private void ExportPlants_MenuEntryEventHandler(IView view, string menuId)
        {
            PlantReportData reportData = new PlantReportData();

            // Cancelling writes nothing. A new report data object is made on each click, so this
            // handler keeps no dialog settings between clicks.
            if (reportData.ShowDialog() == DialogResult.OK)
            {
                new PlantReportWriter(reportData).Write(ExportMode.Automatic);
            }
        }

        private void SurfaceRectangle_MenuEntryEventHandler(IView view, string menuId)
        {
            // A fresh tool is made on every click, so it starts with no points set, whatever a
            // previous tool had collected.
            view.ActiveTool = new ToolSurfaceRectangle(view.Document);
        }

        private void SnapArea_MenuEntryEventHandler(IView view, string menuId)
        {
            view.ActiveTool = new SnapAreaTool(view.Document);
        }

        #endregion

        #region ICyxObject Member

        /// <summary>
        /// There is nothing to release, because the fields hold only strings.
        /// </summary>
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
            get { return m_PlugInVersion; }
        }

        #endregion

        #region member variables

        // ResourceHelper to load embedded resources
        private readonly string m_PlugInName        = ResourceHelper.GetString("strPlugInName");
        private readonly string m_PlugInDescription = ResourceHelper.GetString("strPlugInDescription");
        private readonly string m_PlugInAuthor      = ResourceHelper.GetString("strPlugInAuthor");
        /// <summary>
        /// This value follows the assembly's version number rather than a resource string.
        /// </summary>
        private readonly string m_PlugInVersion     = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

        #endregion
    }
}
