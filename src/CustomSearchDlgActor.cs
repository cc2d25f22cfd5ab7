/*
 * Opens the custom search dialog modally, with its RemoveAllListViewItem event routed to the
 * privacy view's method of the same name so the dialog can clear the view's lists.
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

	/// <summary>
	/// 사용자 지정 검색 대화상자
	/// </summary>
	internal class CustomSearchDlgActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			CustomSearchDlg dlg = new CustomSearchDlg(EvraRixApp.ControlEngine);
			dlg.RemoveAllListViewItem += EvraRixApp.Instance.privacyView.RemoveAllListViewItem;
			dlg.ShowDialog();
			return true;
		}
	}
}
