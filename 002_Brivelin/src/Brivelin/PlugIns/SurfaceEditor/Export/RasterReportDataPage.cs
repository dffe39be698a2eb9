using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brivelin.CyCore.Export;
using Brivelin.CyGUI.Base;
using Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList;
using ReportExport;
using Application = Brivelin.CyCore.Application;

namespace Brivelin.PlugIns.SurfaceEditor.Export
{
	/// <summary>
	/// Dialog-Page for exporting raster-items
	/// </summary>
	public partial class RasterReportDataPage : CyUserDialogPage
	{
		#region Private variables
		//-------------------------------------------------------------------------------------------------
		//                 Private variables
		//-------------------------------------------------------------------------------------------------
		private System.Windows.Forms.GroupBox grpPlants;
		/// <summary>
		/// Shows the template and output settings of the PlantReportData bound to this page.
		/// </summary>
		private ReportDataControl reportDataControl;
		/// <summary>
		/// Check-box tree with one top-level node per plant and one child per sub-plant. Plant
		/// nodes keep the PlantListItem in Tag and sub-plant nodes keep the Guid.
		/// </summary>
		private System.Windows.Forms.TreeView treePlants;

		#endregion

		#region Objekt construction/destruction
		//-------------------------------------------------------------------------------------------------
		//                 Objekt construction/destruction
		//-------------------------------------------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="RasterReportDataPage"/> class.
		/// </summary>
		public RasterReportDataPage()
			: this(false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RasterReportDataPage"/> class.
		/// </summary>
		/// <param name="preInitialize">if set to <c>true</c>, this dialog
		/// page will be preinitialized, this means it will not create it's visual
		/// representation until the dialog is actually activated.</param>
		public RasterReportDataPage(bool preInitialize)
		{
			// A preinitialized page reads only its size and caption from resources and defers
			// InitializePage until PostInitialize.
			if (preInitialize)
			{
				// Init preinitialization variables (see BaseDialogPage.PreInitialize())
				preInitialized = true;
				var resources = new ComponentResourceManager(typeof(RasterReportDataPage));
				preInitSize = (Size)resources.GetObject("$this.Size");
				preInitText = resources.GetString("$this.Text");
				return;
			}
			
			InitializePage();
		}
		#endregion

		#region Component Designer generated code
		//-------------------------------------------------------------------------------------------------
		//                 Component Designer generated code
		//-------------------------------------------------------------------------------------------------

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(RasterReportDataPage));
			this.grpPlants = new System.Windows.Forms.GroupBox();
			this.treePlants = new System.Windows.Forms.TreeView();
			this.reportDataControl = new ReportDataControl();
			this.grpPlants.SuspendLayout();
			((ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// grpPlants
			// 
			this.grpPlants.Controls.Add(this.treePlants);
			this.grpPlants.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			resources.ApplyResources(this.grpPlants, "grpPlants");
			this.grpPlants.Name = "grpPlants";
			this.grpPlants.TabStop = false;
			// 
			// treePlants
			// 
			this.treePlants.CheckBoxes = true;
			resources.ApplyResources(this.treePlants, "treePlants");
			this.treePlants.Name = "treePlants";
			// 
			// reportDataControl
			// 
			resources.ApplyResources(this.reportDataControl, "reportDataControl");
			this.reportDataControl.Name = "reportDataControl";
			// 
			// RasterReportDataPage
			// 
			this.Controls.Add(this.reportDataControl);
			this.Controls.Add(this.grpPlants);
			this.Name = "RasterReportDataPage";
			resources.ApplyResources(this, "$this");
			this.grpPlants.ResumeLayout(false);
			((ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region DialogPage methods (internal/CyGUI)
		//-------------------------------------------------------------------------------------------------
		//                 DialogPage methods (Internal)
		//-------------------------------------------------------------------------------------------------

		/// <summary>
		/// Updates the dialog/dialog-page or the dialog-page's data object.
		/// </summary>
		/// <param name="updateDialogData">if set to <c>true</c> the data object is being updated; otherwise the dialog is being updated.</param>
		/// <returns>
		/// an enum with value of <see cref="UpdateDialogDataResult"/>
		/// to indicate result of update.
		/// </returns>
		protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
		{
			// Guards against re-entry. Setting Checked on tree nodes during setup can call back
			// into this method, and those calls must not rebuild the export list.
			if (updatingDialogData)
				return UpdateDialogDataResult.NoChanges;
			updatingDialogData = true;

			var reportData = Data as PlantReportData;
			if (reportData == null)
			{
				// The flag is reset before returning early, otherwise every later update would be
				// dropped as NoChanges.
				updatingDialogData = false;
				return UpdateDialogDataResult.Invalid;
			}

			UpdateDialogDataResult resultVal;

			// True copies the tree state into the data object. False only asks for a refresh and
			// leaves the data unchanged.
			if (updateDialogData)
			{
				// The list is rebuilt from the check boxes, so an unchecked plant disappears from
				// the export even if it was listed before.
				reportData.PlantsToExport.Clear();

				foreach (TreeNode parentNode in treePlants.Nodes)
				{
					// Sub-plants of an unchecked plant are skipped even when they are checked
					// themselves.
					if (!parentNode.Checked)
						continue;

					// The exported item starts without sub-plants and gets the checked ones below.
					var plant = new PlantListItem(((PlantListItem)parentNode.Tag).Name, ((PlantListItem)parentNode.Tag).Guid);
					reportData.PlantsToExport.Add(plant);

					foreach (TreeNode node in parentNode.Nodes)
					{
						if (node.Checked)
							plant.SubPlants.Add((Guid)node.Tag);
					}
				}

				resultVal = UpdateDialogDataResult.UpdateOk;
			}
			else
				resultVal = UpdateDialogDataResult.DoRefresh;

			updatingDialogData = false;

			// The template file is refreshed on both paths, after the re-entry flag has been
			// cleared.
			reportDataControl.UpdateTemplateFile();

			return resultVal;
		}

		/// <summary>
		/// Completes the initialization of this dialog page.
		/// </summary>
		public override void PostInitialize()
		{
			base.PostInitialize();
			// Builds the controls that were deferred by the preinitializing constructor.
			InitializePage();
		}

		/// <summary>
		/// Handles the <see cref="CyDialogPageBase.InitDialogPage"/> event,
		/// to initialize the dialog page.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CyInitDialogEventArgs"/> instance containing the event data.</param>
		protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
		{
			var reportData = Data as PlantReportData;

			// Set during tree building so that check-state changes are not fed back into the data
			// object.
			updatingDialogData = true;

			if (reportData != null)
			{
				reportDataControl.ReportSettings = reportData;

				// fill the TreeView with entries
				for (int i = 1; i < SurfaceEditor.PlugInState.Current.Plants.Count; i++)
				{
					var plant = SurfaceEditor.PlugInState.Current.Plants[i];
					reportData.PlantsToExport.Add(plant);

					var parentNode = new TreeNode(plant.Name);
					parentNode.Tag = plant;
					// Every plant and sub-plant starts out checked, so by default everything is
					// exported.
					parentNode.Checked = true;
					
					foreach (var subPlantGuid in plant.SubPlants)
					{
						var subPlant = Application.ActiveDocument.FindBaseObjectByGuid(subPlantGuid) as IPartsListProvider;

						// Sub-plant Guids that do not resolve to a parts-list provider in the
						// active document get no node.
						if (subPlant == null)
							continue;

						var subNode = new TreeNode(subPlant.Name);
						// Keyed by the Guid text so the node can be found with the Nodes.Find
						// methods.
						subNode.Name = subPlant.ObjectGuid.ToString();
						subNode.Checked = true;
						parentNode.Nodes.Add(subNode);
						subNode.Tag = subPlant.ObjectGuid;
					}

					treePlants.Nodes.Add(parentNode);
				}
				
				treePlants.ExpandAll();
			}

			reportDataControl.ReportSettings = reportData;
			updatingDialogData = false;

			base.OnInitDialogPage(sender, e);
		}
		#endregion
	}
}
