/*
 * Holds the settings of a plant report export: the parts lists and the plants, with their
 * sub-plants, chosen for export. AddDialogPages puts a RasterReportDataPage bound to this object
 * into the export dialog; Clone and CopyValuesTo give the copy new list entries built by the item
 * copy constructors; the constructor picks a culture-dependent template file.
 */
using System.Collections.Generic;
using Brivelin.CyCore.Export;
using System.Windows.Forms;
using Brivelin.CyCore;
using Brivelin.CyCore.Grids;
using Brivelin.CyGUI.Base;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Collections;
using Brivelin.CyUtil.Configuration;
using Brivelin.CyUtil.IO;
using Brivelin.PlugIns.SurfaceEditor;
using Brivelin.PlugIns.SurfaceEditor.Export;
using Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList;
using Brivelin.PlugIns.SurfaceEditor.Resources;
using System.Globalization;
using System.IO;
using Application = System.Windows.Forms.Application;

namespace ReportExport
{
    internal sealed class PlantReportData : ReportData
    {
        private List<BasePartsList> plantsList = new List<BasePartsList>();
        private List<PlantListItem> plantsToExport = new List<PlantListItem>();

        public PlantReportData()
        {
            new CyDialogDefaultsEventArgs().ConfigCategory = GlobalConfig.Categories[
                GlobalConfig.GetCategoryName(CyConfigCategoryType.Common, this)];
            InitTemplateFile();
        }

        /// <summary>
        /// Used by Clone: the base constructor takes the base values, then the lists and Parent
        /// follow.
        /// </summary>
        private PlantReportData(PlantReportData source) : base(source)
        {
            source.CopyListsTo(this);
        }

        public List<BasePartsList> PlantsList
        {
            get { return plantsList; }
            set { plantsList = value; }
        }

        public List<PlantListItem> PlantsToExport
        {
            get { return plantsToExport; }
            set { plantsToExport = value; }
        }

        /// <summary>
        /// Returns false for null arguments; the page is attached under the parent page node when
        /// one is given, otherwise at the top of the page container.
        /// </summary>
        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            if (args == null)
                return false;

            var plantPage = new RasterReportDataPage();
            plantPage.ListImage = ResourceHelper.LoadBitmap("imgExport32");
            plantPage.TreeImage = ResourceHelper.LoadBitmap("imgExport16");

            plantPage.SetDataReference(this);

            if (args.ParentPageNode != null)
                args.ParentPageNode.PageNodes.Add(plantPage);
            else
                args.PageContainer.PageNodes.Add(plantPage);

            return true;
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
                throw new BaseArgumentNullException("destination");

            // Copying onto itself must stop here, since CopyListsTo clears the target lists before
            // reading the source ones and would leave both empty. Destinations of another type are
            // left untouched.
            if ((object)destination == (object)this)
                return;

            var reportData = destination as PlantReportData;
            if (reportData == null)
                return;

            base.CopyValuesTo(reportData);
            CopyListsTo(reportData);
        }

        public override object Clone()
        {
            return new PlantReportData(this);
        }

        /// <summary>
        /// Each target list is cleared and refilled with new objects made by the copy constructors;
        /// Parent is assigned as is.
        /// </summary>
        private void CopyListsTo(PlantReportData target)
        {
            target.plantsList.Clear();
            foreach (BasePartsList list in plantsList)
            {
                target.plantsList.Add(new BasePartsList(list));
            }

            target.plantsToExport.Clear();
            foreach (PlantListItem item in plantsToExport)
            {
                target.plantsToExport.Add(new PlantListItem(item));
            }

            target.Parent = Parent;
        }

        /// <summary>
        /// Defaults are read or written only when a configuration category is set; otherwise false
        /// is returned.
        /// </summary>
        public override bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            if (eventArgs.ConfigCategory == null)
                return false;

            return base.WriteDefaults(eventArgs);
        }

        public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            if (eventArgs.ConfigCategory == null)
                return false;

            return base.ReadDefaults(eventArgs);
        }

        private void InitTemplateFile()
        {
            // For cultures other than LCID 1031 the subfolder is the English culture name cut
            // before " (": for "English (United States)" IndexOf gives 8 and Remove(7) keeps
            // "English". With LCID 1031 the empty name leaves the base path unchanged.
            string langDir = string.Empty;
            CultureInfo ci = Application.CurrentCulture;
            if (ci.LCID != 1031)
                langDir = ci.EnglishName.Remove(ci.EnglishName.IndexOf("(") - 1);

            // The folder is the first default path registered for the EXECUTE file type.
            var basePath = Path.Combine(IOManager.IORegistry[CyFileType.EXECUTE].DefaultPaths[0].Path, langDir);

            TemplateFile = Path.Combine(basePath, Strings.strTemplateFile);
        }
    }
}
