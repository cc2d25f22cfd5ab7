/*
 * Dialog for entering and confirming a password for one of two targets chosen at construction: the
 * PI password or the file password. Each time either field raises Commanding, the OK button is
 * disabled if either entry is shorter than the minimum length and enabled otherwise. On OK,
 * matching entries of enough length are written through the privacy manager proxy and the dialog
 * closes; a mismatch or a short entry shows a warning and keeps it open. For the file target, the
 * labels and the title are switched to document-password strings at init.
 */
using System;
using System.Text;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using EvraRix.AppModule;

namespace EvraRix.Dlg
{
    class SettingPIPWDlg : Dialog
    {
        public SettingPIPWDlg(Talretec.Controls.Engine engine, Boolean isPIDlg)
            : base(engine, "evrarix_setting_pipw_dlg.xml")
        {
            // True selects the PI password target and false the file password target; the flag
            // also picks the warning and label strings.
            this.isSettingPIDlg = isPIDlg;
        }


        protected override void OnInitDialog()
        {
            base.OnInitDialog();

            this.settingButton = this.Find("IDC_Ok", true) as DialogButton;

            this.setPW = this.Find("IDC_ProtectPWEdit", true) as Password;
            if (null != this.setPW)
            {
                this.setPW.Commanding += new System.EventHandler(password_Commanding);
            }


            this.confirmPW = this.Find("IDC_ConfirmPWEdit", true) as Password;
            if (null != this.confirmPW)
            {
                this.confirmPW.Commanding += new System.EventHandler(password_Commanding);
            }

            this.setPWLabel = this.Find("IDC_ProtectPW", true) as Label;
            this.bottomInfoLabel = this.Find("IDC_SettingPIPW", true) as Label;
            // Runs after both labels are found, and changes captions only for the file target.
            UpdatePIPWLabel();
        }

        protected override void OnOK()
        {
            // If either field is missing, OK does nothing and the dialog stays open.
            if (null == this.setPW || 
                null == this.confirmPW)
            {
                return;
            }

            string setPWString = this.setPW.Text;
            string confirmPWString = this.confirmPW.Text;

            // string.Equals is ordinal and case-sensitive, so "abcde" and "ABCDE" count as a
            // mismatch.
            if (true == setPWString.Equals(confirmPWString))
            {
                // Length is checked only after the entries match: with a minimum of 5, "abcd" in
                // both fields warns and stays open, while "abcde" is saved.
                if (setPWString.Length < MinPasswordLength)
                {
                    EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_SettingPIPWErr1", "");
                    return;
                }

                if (isSettingPIDlg == true)
                {
                    EvraRixApp.Instance.PrivacyManagerProxy.WriteRegistryPIPW(setPWString);
                }
                else
                {
                    EvraRixApp.Instance.PrivacyManagerProxy.WriteRegistryFilePW(setPWString);
                }
            }
            else
            {
                if (isSettingPIDlg == true)
                {
                    EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_SettingPIPWErr2", "");
                }
                else
                {
                    EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_SettingDocPIErr2", "");
                }
                return;
            }
            
            // Reached only after a password is written, so the dialog closes as OK only once a
            // password is stored.
            base.OnOK();
        }

        /// <summary>
        /// 패스워드 설정 최소 문자열 길이.
        /// </summary>
        private readonly int MinPasswordLength = 5;

        private DialogButton settingButton = null;

        private Password setPW = null;
        private Password confirmPW = null;
        private Label setPWLabel = null;
        private Label bottomInfoLabel = null;
        private Boolean isSettingPIDlg = false;

        /* 암호 설정 관련 변수/함수 */
        private void password_Commanding(object sender, EventArgs e)
        {
            if (null == this.setPW || 
                null == this.confirmPW ||
                null == this.settingButton)
            {
                return;
            }

            // Null text leaves the button state as it was.
            if (null == this.setPW.Text ||
                null == this.confirmPW.Text)
            {
                return;
            }

            // Both entries must reach the minimum length, but they need not match yet; OnOK checks
            // that.
            if (this.setPW.Text.Length < MinPasswordLength ||
                false == (this.confirmPW.Text.Length >= MinPasswordLength))
            {
                this.settingButton.IsEnabled = false;
                return;
            }

            this.settingButton.IsEnabled = true;

        }



        private void UpdatePIPWLabel()
        {
            if (null == this.setPWLabel ||
                null == this.bottomInfoLabel)
            {
                return;
            }

            // The PI target keeps the captions from the layout file.
            if (false == isSettingPIDlg)
            {
                this.setPWLabel.Caption = EvraRixApp.StringManager.GetString("IDS_DocPassword");
                this.bottomInfoLabel.Caption = EvraRixApp.StringManager.GetString("IDS_SettingPWInfo");
                this.Caption = EvraRixApp.StringManager.GetString("IDS_SetDocPassword");
            }
        } // UpdatePIPWLabel()
    }
}
