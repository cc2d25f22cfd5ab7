/*
 * Three small actors: one shows help through HelpUtil, one opens the About dialog modally, and one
 * closes the application's frame window.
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
    using PelreRo.Dlg;

	/// <summary>
	/// 한글 도움말
	/// </summary>
	internal class HelpDlgActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			// Help is requested with both extra arguments null.
			HelpUtil.DoHelp(EvraRixApp.ControlEngine, null, null);
			return true;
		}
	}

    /// <summary>
    /// 프로그램 정보 대화상자
    /// </summary>
    internal class HelpAboutDlgActor : EvraRixActor
    {
        protected override bool OnRun(RunEventArgs args)
        {
            AboutDlg dlg = new AboutDlg(EvraRixApp.ControlEngine);

            dlg.ShowDialog();
            return true;
        }
    }

    /// <summary>
    /// 종료 버튼 클릭
    /// </summary>
    internal class ExitActor : EvraRixActor
    {
        protected override bool OnRun(RunEventArgs args)
        {
			// Closing the frame window ends the session.
			EvraRixApp.Instance.FrameWindow.Close();
            return true;
        }
    }

}
