/*
 * Actors for protecting personal data, setting document passwords, managing passwords and editing
 * settings. The first two make sure the matching password is stored before going on.
 */
namespace EvraRix
{
	using System.Text;
	using System.Windows.Forms;
	using System.Windows;
	using Talretec.Controls;
	using Talretec.Controls.Widgets;
	using Talretec.Controls.Views;
	using EvraRix;
	using EvraRix.AppModule;
	using EvraRix.Dlg;
	using System.Data;

	/// <summary>
	/// 개인정보보호 실행진행 대화상자
	/// </summary>
	internal class PrivacyProtectionDlgActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			// With no stored password, the setup dialog opens in PI mode (true); cancelling it, or
			// any result other than true, stops the run.
			if (string.IsNullOrEmpty(EvraRixApp.Instance.PrivacyManagerProxy.GetPIPW()))
			{
				SettingPIPWDlg firstDlg = new SettingPIPWDlg(EvraRixApp.ControlEngine, true);
				if (firstDlg.ShowDialog() != true)
				{
					return false;
				}
			}

			RunPIDlg dlg = new RunPIDlg(EvraRixApp.ControlEngine);
			dlg.ShowDialog();
			return true;
		}
	}

    /// <summary>
    /// 문서 암호 비밀번호 지정 대화상자
    /// </summary>
    internal class SetDocPasswordDlgActor : EvraRixActor
    {
		protected override bool OnRun(RunEventArgs args)
		{
			// The same first-time setup as in the personal-data actor, but for the file password
			// (false).
			if (string.IsNullOrEmpty(EvraRixApp.Instance.PrivacyManagerProxy.GetFilePW()))
			{
				SettingPIPWDlg firstDlg = new SettingPIPWDlg(EvraRixApp.ControlEngine, false);
				if (firstDlg.ShowDialog() != true)
				{
					return false;
				}
			}

            // The user confirms the number of checked items first; answering No ends the run with
            // true and changes nothing.
            if (EvraRixApp.ControlEngine.Framework.WarningMessage(string.Format(EvraRixApp.StringManager.GetFormatString("IDS_PrePWQuestion"), EvraRixApp.Instance.privacyView.GetCheckedCount()), EvraRixApp.StringManager.GetString("IDS_AppName"), TalretecConstant.MB_YESNO) == TalretecConstant.IDYES)
            {
                // If the pre-check fails, the list is refreshed in password mode and no progress
                // dialog opens.
                if (EvraRixApp.Instance.privacyView.PreCheckSelectedList() == false)
                {
                    EvraRixApp.Instance.privacyView.UpdatePIPWListViewData(false);
                    return false;
                }
                // In password mode no PIConfigData is passed, so the progress dialog sets the
                // stored password on each checked file.
                PIPWProgressDlg dlg = new PIPWProgressDlg(EvraRixApp.ControlEngine, false);
                dlg.ShowDialog();
            }

			return true;
		}
    }

	/// <summary>
	/// 암호관리 대화상자
	/// </summary>
	internal class ManagePasswdDlgActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			ConfigPasswordDlg dlg = new ConfigPasswordDlg(EvraRixApp.ControlEngine);
			dlg.ShowDialog();
			return true;
		}
	}

	/// <summary>
	/// 설정 대화상자
	/// </summary>
	internal class SetConfigDlgActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			ConfigDlg dlg = new ConfigDlg(EvraRixApp.ControlEngine);
			dlg.ShowDialog();
			return true;
		}
	}
}
