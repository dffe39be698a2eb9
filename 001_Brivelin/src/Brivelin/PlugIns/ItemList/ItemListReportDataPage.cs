using System;
using Brivelin.CyGUI.Base;

namespace Brivelin.PlugIns.ItemList
{
	/// <summary>
	/// Dialog-Page for the item list report: search scope, catalogue file, template and output.
	/// </summary>
	public class ItemListReportDataPage : CyUserDialogPage
	{
		#region Private variables
		//-------------------------------------------------------------------------------------------------
		//                 Private variables
		//-------------------------------------------------------------------------------------------------
		private System.Windows.Forms.Label lblSearchOptions;
		private System.Windows.Forms.ComboBox cmbSearchOptions;
		private System.Windows.Forms.Label lblDataFile;
		private System.Windows.Forms.TextBox txtDataFile;
		/// <summary>
		/// Shows the template and output settings of the ItemListReportData bound to this page.
		/// </summary>
		private ReportDataControl reportDataControl;

		#endregion

		#region Objekt construction/destruction
		//-------------------------------------------------------------------------------------------------
		//                 Objekt construction/destruction
		//-------------------------------------------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemListReportDataPage"/> class.
		/// </summary>
		public ItemListReportDataPage()
		{
			InitializeComponent();

			foreach (ItemListSearchOptions option in Enum.GetValues(typeof(ItemListSearchOptions)))
				cmbSearchOptions.Items.Add(option);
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
			this.lblSearchOptions = new System.Windows.Forms.Label();
			this.cmbSearchOptions = new System.Windows.Forms.ComboBox();
			this.lblDataFile = new System.Windows.Forms.Label();
			this.txtDataFile = new System.Windows.Forms.TextBox();
			this.reportDataControl = new ReportDataControl();
			this.SuspendLayout();
			// 
			// lblSearchOptions
			// 
			this.lblSearchOptions.AutoSize = true;
			this.lblSearchOptions.Location = new System.Drawing.Point(8, 11);
			this.lblSearchOptions.Name = "lblSearchOptions";
			this.lblSearchOptions.Text = "Search in";
			// 
			// cmbSearchOptions
			// 
			this.cmbSearchOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSearchOptions.Location = new System.Drawing.Point(78, 8);
			this.cmbSearchOptions.Name = "cmbSearchOptions";
			this.cmbSearchOptions.Size = new System.Drawing.Size(160, 21);
			// 
			// lblDataFile
			// 
			this.lblDataFile.AutoSize = true;
			this.lblDataFile.Location = new System.Drawing.Point(8, 40);
			this.lblDataFile.Name = "lblDataFile";
			this.lblDataFile.Text = "Catalogue";
			// 
			// txtDataFile
			// 
			this.txtDataFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtDataFile.Location = new System.Drawing.Point(78, 37);
			this.txtDataFile.Name = "txtDataFile";
			this.txtDataFile.Size = new System.Drawing.Size(294, 20);
			// 
			// reportDataControl
			// 
			this.reportDataControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.reportDataControl.Location = new System.Drawing.Point(8, 68);
			this.reportDataControl.Name = "reportDataControl";
			this.reportDataControl.Size = new System.Drawing.Size(364, 56);
			// 
			// ItemListReportDataPage
			// 
			this.Controls.Add(this.lblSearchOptions);
			this.Controls.Add(this.cmbSearchOptions);
			this.Controls.Add(this.lblDataFile);
			this.Controls.Add(this.txtDataFile);
			this.Controls.Add(this.reportDataControl);
			this.Name = "ItemListReportDataPage";
			this.Size = new System.Drawing.Size(380, 132);
			this.Text = "Item list";
			this.ResumeLayout(false);
			this.PerformLayout();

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
			var reportData = Data as ItemListReportData;
			if (reportData == null)
				return UpdateDialogDataResult.Invalid;

			if (!updateDialogData)
				return UpdateDialogDataResult.DoRefresh;

			reportData.SearchOptions = (ItemListSearchOptions)cmbSearchOptions.SelectedItem;
			reportData.DataFile = txtDataFile.Text;
			reportDataControl.UpdateTemplateFile();

			return UpdateDialogDataResult.UpdateOk;
		}

		/// <summary>
		/// Shows the search scope, the catalogue file and the report settings of the data object.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="CyInitDialogEventArgs"/> instance containing the event data.</param>
		protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
		{
			var reportData = Data as ItemListReportData;

			if (reportData != null)
			{
				cmbSearchOptions.SelectedItem = reportData.SearchOptions;
				txtDataFile.Text = reportData.DataFile;
			}

			reportDataControl.ReportSettings = reportData;

			base.OnInitDialogPage(sender, e);
		}
		#endregion
	}
}
