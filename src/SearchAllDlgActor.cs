/*
 * Starts a full search through the proxy, after emptying the all-files list.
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
	/// 모두 검색 대화상자
	/// </summary>
	internal class SearchAllDlgActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			// The all-files list is emptied before the full search starts.
			EvraRixApp.Instance.privacyView.RemoveAllListViewItem(EvraRixView.ViewType.AllFiles);
			EvraRixApp.Instance.PrivacyManagerProxy.SearchAll();
			return true;
		}
	}
}
