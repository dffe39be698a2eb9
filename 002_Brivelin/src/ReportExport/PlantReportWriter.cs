/*
 * Exports plant parts lists through the AEC report writer. Write resolves each plant selected in
 * PlantReportData to a SurfaceGridElement of the active document, copies its parts list into a
 * FacadePartsList, renders a facade bitmap and an image for each item tied to a grid field, hands
 * the lists to the base writer and then disposes all those bitmaps. GetImage renders one field in
 * an off-screen front view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Brivelin.CyAEC;
using Brivelin.CyAEC.XSD;
using Brivelin.CyCore;
using Brivelin.CyCore.Export;
using Brivelin.CyCore.Grids;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI;
using Brivelin.CyMath;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Collections;
using Brivelin.CyUtil.IO;
using Brivelin.PlugIns.SurfaceEditor.Export;
using Brivelin.PlugIns.SurfaceEditor.GridElements.Elements;
using Brivelin.PlugIns.SurfaceEditor.GridElements.Grid;
using Brivelin.PlugIns.SurfaceEditor.GridElements.Modules;
using Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList;
using Brivelin.PlugIns.SurfaceEditor.GridElements.Plants;
using Brivelin.PlugIns.SurfaceEditor.Resources;
using System.Drawing;
using Application = Brivelin.CyCore.Application;
using DefaultFrontViewObject = Brivelin.CyCore.DefaultFrontViewObject;
using FrontViewDialog = Brivelin.CyCore.V2D.FrontViewForm;
using FrontViewMap2D = Brivelin.CyCore.V2D.FrontViewMap2D;

namespace ReportExport
{
    internal class PlantReportWriter : AECReportWriter
    {
        public PlantReportWriter(PlantReportData reportData)
            : base(reportData, false)
        {
            // A failure to read the assembly version is logged and the writer is still created,
            // only without the version variable.
            try
            {
                ExportVariables.Add(Strings.strProgramVersion,Assembly.GetExecutingAssembly().GetName().Version.ToString());
            }
            catch (Exception e)
            {
                Logging.Log(this, e);
            }
        }

        public override ExportError Write(ExportMode exportMode)
        {
            var props = Props as PlantReportData;
            if (props == null)
                return ExportError.Unknown;

            var partsList = new List<FacadePartsList>();

            // Plants whose Guid no longer finds a SurfaceGridElement are skipped without error.
            foreach (var plant in props.PlantsToExport)
            {
                var plantElement = Application.ActiveDocument.FindBaseObjectByGuid(plant.Guid) as SurfaceGridElement;
                if (plantElement != null)
                {
                    var facadeList = new FacadePartsList(plantElement.PartsListProps.PartsList);

                    facadeList.Name = plantElement.PartsListProps.PartsList.Name;

                    facadeList.FacadeBitmap = plantElement.CreateFacadeBitmap();

                    foreach (var partsListItem in facadeList.ItemList)
                    {
                        // Items with a negative index get no image; IndexX selects the row and
                        // IndexY the field within that row's grid fields.
                        if (partsListItem.IndexX > -1 && partsListItem.IndexY > -1)
                        {
                            var field = plantElement.Rows[partsListItem.IndexX].Fields.GridFields[partsListItem.IndexY] as SurfaceGridElementField;
                            // Line widths are switched off only while the field image is rendered,
                            // and the user's setting is restored afterwards, also after a failure.
                            bool showLineWidth = Application.Settings.Common.ShowLineWidth;
                            Application.Settings.Common.ShowLineWidth = false;
                            try
                            {
                                partsListItem.Image =  GetImage(field);
                            }
                            finally
                            {
                                Application.Settings.Common.ShowLineWidth = showLineWidth;
                            }
                        }
                    }

                    partsList.Add(facadeList);
                }
            }
            
            // The list is stored in the base writer's field before base.Write runs.
            genericExportList = partsList;

            if (exportMode == ExportMode.Automatic)
            {
                // If the file dialog is cancelled, the rendered bitmaps are released before
                // returning Cancel.
                if (!GetExportFile())
                {
                    RemoveBitmaps(partsList);
                    return ExportError.Cancel;
                }
            }

            // Bitmaps are released whatever error code base.Write returns.
            var exportError = base.Write(exportMode);

            //remove bitmap objects so the plugin can be connected to the same object again after export
            RemoveBitmaps(partsList);

            return exportError;
        }

        protected override bool GetExportFile()
        {
            var fileDialog = new CySaveFileDialog(CyFileType.GRAPHIC, IOManager.IORegistry[CyFileType.GRAPHIC].Writers);

            // The last export file is offered again; otherwise the name is "Ausgabe." followed by
            // the name of the document type.
            if (!string.IsNullOrEmpty(Props.ExportFile))
                fileDialog.InitialFile = Props.ExportFile;
            else
                fileDialog.InitialFile = "Ausgabe." + Props.DocType.ToString();

            // Only OK stores the chosen file and returns true; any other result leaves ExportFile
            // unchanged.
            if (fileDialog.ShowDialog() != DialogResult.OK)
                return false;

            Props.ExportFile = fileDialog.ChosenFile;
            return true;
        }

        private Bitmap GetImage(SurfaceGridElementField field)
        {
            FrontViewDialog previewDlg = new FrontViewDialog();
            DefaultFrontViewObject visObj = new DefaultFrontViewObject(null);

            // The display list is built from the field's facade properties, with a polygon made
            // from the bounding box of the main surface contours.
            visObj.DisplayList = field.ElementFacadeProps.GetDisplayList(Vector2.zeroVector, null, null, default(System.Drawing.Color), true, field.MainSurface.Contours.GetBBox().CreatePolygon());

            // The field is zoomed to fit a 900 by 900 view and captured at that size.
            previewDlg.Size = new Size(900, 900);
            previewDlg.Insert(new BaseList<IFrontViewRepresentable>() { visObj }, true);

            (previewDlg.ViewMap as FrontViewMap2D)?.ZoomAll();

            // The captured image is copied into a new Bitmap before the dialog and visualization
            // object are disposed, so the caller owns a separate object.
            var bitmap = new Bitmap(previewDlg.ViewMap.GetImage(900, 900));

            previewDlg.Dispose();
            visObj.DisposeVisualizationObject(true);
            visObj.Dispose();
            return bitmap;
	    }

        /// <summary>
        /// Disposes and nulls the facade bitmap and every item image, then empties each item list.
        /// </summary>
        private static void RemoveBitmaps(List<FacadePartsList> exportPartsList)
	    {
            foreach (var list in exportPartsList)
	        {
                list.FacadeBitmap?.Dispose();
                list.FacadeBitmap = null;

                foreach (var plantPart in list.ItemList)
	            {
                    plantPart.Image?.Dispose();
                    plantPart.Image = null;
	            }

                list.ItemList.Clear();
	        }
	    }

    }
}
