namespace Brivelin.PlugIns.SurfaceEditor.Export
{
	public partial class RasterReportDataPage
	{
		#region Private variables
		//-------------------------------------------------------------------------------------------------
		//                 Private variables
		//-------------------------------------------------------------------------------------------------

		/// <summary>
		/// Set while the page fills its tree or writes its data object, so that the updates these
		/// cause are not fed back.
		/// </summary>
		private bool updatingDialogData;

		#endregion

		#region Page construction
		//-------------------------------------------------------------------------------------------------
		//                 Page construction
		//-------------------------------------------------------------------------------------------------

		/// <summary>
		/// Creates the visual representation of this page.
		/// </summary>
		private void InitializePage()
		{
			InitializeComponent();
		}
		#endregion
	}
}
