/*
 * Opens the search-results report dialog modally and always reports success.
 */
namespace EvraRix
{
	using System.Windows.Forms;
	using System.Windows;
	using Talretec.Controls;
	using Talretec.Controls.Widgets;
	using Talretec.Controls.Views;
	using EvraRix;
	using EvraRix.AppModule;
	using EvraRix.Dlg;
	using System.Windows.Controls;

	/// <summary>
	/// 결과보고서 대화상자
	/// </summary>
	internal class ResultReportActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			SearchResultsReportDlg dlg = new SearchResultsReportDlg(EvraRixApp.ControlEngine);
			dlg.ShowDialog();
			return true;
		}
	}
}
