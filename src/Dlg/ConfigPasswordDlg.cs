/*
 * Lets the user change two passwords, one for private information and one for files, each entered
 * as current, new and confirmation. OnInitDialog finds the six fields and the OK button, loads the
 * stored passwords through the shared data object, and disables a current field when no password
 * is stored for it. Each Commanding event from a field decides again whether OK is enabled. OnOK
 * checks the private-info group and then the file group, copies the accepted values into data,
 * calls WriteRegistry and then ReadRegistry, and closes.
 */
using System;
using Talretec.Controls;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using EvraRix.AppModule;

namespace EvraRix.Dlg
{
	class ConfigPasswordDlg : Dialog
	{
		#region Field
		DialogButton settingButton = null;
		Password currentPIPW = null;
		Password newPIPW = null;
		Password confirmPIPW = null;
		Password currentPW = null;
		Password newPW = null;
		Password confirmPW = null;
        /// <summary>
        /// One instance is shared. InitNativePW fills it from GetNativePIData, and FillPasswordData
        /// later sets only its two password members, so every other member is written back as
        /// GetNativePIData left it.
        /// </summary>
        PIConfigData data = new PIConfigData();
		/// <summary>
		/// Hold the stored passwords as loaded, and after a successful check the newly accepted
		/// ones; an empty value means no password is stored for that group.
		/// </summary>
		string privateInfoPW = string.Empty;
		string filePW = string.Empty;
        readonly int MinPasswordLength = 5;
		#endregion

		#region Constructor
		public ConfigPasswordDlg(Engine engine) : base(engine, "evrarix_config_password_dlg.xml")
        {
        }
		#endregion

		protected override void OnInitDialog()
        {
            base.OnInitDialog();
			
			settingButton = (this.Find("IDC_Ok", true) as DialogButton);
            currentPIPW = (this.Find("IDC_PIPresentPWEdit", true) as Password);
            if (currentPIPW != null)
            {
                currentPIPW.Commanding += new EventHandler(password_Commanding);
            }
            newPIPW = (this.Find("IDC_PINewPWEdit", true) as Password);
            if (newPIPW != null)
            {
                newPIPW.Commanding += new EventHandler(password_Commanding);
            }
            confirmPIPW = (this.Find("IDC_PICofirmPWEdit", true) as Password);
            if (confirmPIPW != null)
            {
                confirmPIPW.Commanding += new EventHandler(password_Commanding);
            }
            currentPW = (this.Find("IDC_PresentPWEdit", true) as Password);
            if (currentPW != null)
            {
                currentPW.Commanding += new EventHandler(password_Commanding);
            }
            newPW = (this.Find("IDC_NewPWEdit", true) as Password);
            if (newPW != null)
            {
                newPW.Commanding += new EventHandler(password_Commanding);
            }
            confirmPW = (this.Find("IDC_CofirmPWEdit", true) as Password);
            if (confirmPW != null)
            {
                confirmPW.Commanding += new EventHandler(password_Commanding);
            }
			// 초기 비밀번호 세팅
			InitNativePW();
            // Must run after InitNativePW. With no stored password, the current field is disabled
            // and left empty, and an empty entry then matches the empty stored value in the
            // checks.
            if (string.IsNullOrEmpty(privateInfoPW) && currentPIPW != null)
            {
                currentPIPW.IsEnabled = false;
            }
            if (string.IsNullOrEmpty(filePW) && currentPW != null)
            {
                currentPW.IsEnabled = false;
            }
        }

        protected override void OnOK()
        {
            // && short-circuits, so the file group is checked only after the private-info group
            // passes; each check shows its own warning, and the dialog stays open on failure.
            if (IsConfirmPIPW() && IsConfirmFilePW())
            {
                FillPasswordData(data);
                EvraRixApp.Instance.PrivacyManagerProxy.WriteRegistry(data);
                EvraRixApp.Instance.PrivacyManagerProxy.ReadRegistry();
                base.OnOK();
            }
        }

        /// <summary>
        /// Enables OK when either group is ready: new and confirm each hold at least
        /// MinPasswordLength characters, and so does current, unless no password is stored for that
        /// group. For example, with no stored private-info password, typing abcde into both new
        /// private-info fields enables OK while the file fields are still empty. If any control or
        /// its text is null, the button is left as it is.
        /// </summary>
        void password_Commanding(object sender, EventArgs e)
        {
            if (this.newPIPW == null ||
                this.confirmPIPW == null ||
                this.currentPIPW == null ||
                this.newPW == null ||
                this.confirmPW == null ||
                this.currentPW == null ||
                this.settingButton == null)
            {
                return;
            }
            
            if (this.newPIPW.Text == null ||
                this.confirmPIPW.Text == null ||
                this.currentPIPW.Text == null ||
                this.newPW.Text == null ||
                this.confirmPW.Text == null ||
                this.currentPW.Text == null)
            {
                return;
            }
            
            bool isEnabled = false;
            if (this.newPIPW.Text.Length >= MinPasswordLength &&
                this.confirmPIPW.Text.Length >= MinPasswordLength &&
                (privateInfoPW.Length == 0 || (privateInfoPW.Length != 0 && this.currentPIPW.Text.Length >= MinPasswordLength)))
            {
                isEnabled = true;
            }
            if (this.newPW.Text.Length >= MinPasswordLength &&
                this.confirmPW.Text.Length >= MinPasswordLength &&
                (filePW.Length == 0 || (filePW.Length != 0 && this.currentPW.Text.Length >= MinPasswordLength)))
            {
                isEnabled = true;
            }           
            settingButton.IsEnabled = isEnabled;           
        }

		/// <summary>
		/// Returns true with no change when new and confirm are both empty, so a group can be
		/// skipped. Otherwise it checks, in this order, that current equals the stored password,
		/// that confirm equals new, that new is at least MinPasswordLength long, and that new
		/// differs from current. It warns with a separate message key at the first failure. On
		/// success it stores the new password, enables the current field and clears all three
		/// fields.
		/// </summary>
		private bool IsConfirmPIPW()
        {
            if (newPIPW == null || confirmPIPW == null || currentPIPW == null)
			{
                return false;
			}
            
            string confirmPrivateInfoText = confirmPIPW.Text;
            string newPrivateInfoText = newPIPW.Text;
            string currentPrivateInfoText = currentPIPW.Text;

            if (confirmPrivateInfoText == null ||
                newPrivateInfoText == null ||
                currentPrivateInfoText == null)
            {
                return false;
            }
            if (confirmPrivateInfoText.Length == 0 && newPrivateInfoText.Length == 0)
            {
                return true;
            }

            if (!privateInfoPW.Equals(currentPrivateInfoText))
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_ErrPIPWMismatch");
                return false;
            }
            if (!confirmPrivateInfoText.Equals(newPrivateInfoText))
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_ErrPINewPWMismatch");
                return false;
            }
            if (newPrivateInfoText.Length < MinPasswordLength)
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_ErrPINewPWLengthShort");
                return false;
            }
            if (currentPrivateInfoText.Equals(newPrivateInfoText))
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_ErrPIEnterNewPW");
                return false;
            }
            // This happens before OnOK checks the file group, so if that check then fails, the new
            // value stays held here and these fields stay empty.
            privateInfoPW = newPrivateInfoText;
            currentPIPW.IsEnabled = true;

			currentPIPW.Text = string.Empty;
			newPIPW.Text = string.Empty;
			confirmPIPW.Text = string.Empty;
			return true;
		}

		/// <summary>
		/// Follows the same sequence as IsConfirmPIPW for the file group, with its own message
		/// keys, and updates filePW on success.
		/// </summary>
		private bool IsConfirmFilePW()
		{
            if (newPW == null || confirmPW == null || currentPW == null)
			{
                return false;
			}
            
            string confirmPasswordText = confirmPW.Text;
            string newPasswordText = newPW.Text;
            string currentPasswordText = currentPW.Text;

            if (confirmPasswordText == null ||
                newPasswordText == null ||
                currentPasswordText == null)
            {
                return false;
            }
            if (confirmPasswordText.Length == 0 && newPasswordText.Length == 0)
            {
                return true;
            }

            if (!filePW.Equals(currentPasswordText))
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_ErrPWMismatch");
                return false;
            }
            if (!confirmPasswordText.Equals(newPasswordText))
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_ErrNewPWMismatch");
                return false;
            }
            if (newPasswordText.Length < MinPasswordLength)
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_ErrNewPWLengthShort");
                return false;
            }
            if (currentPasswordText.Equals(newPasswordText))
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_ErrEnterNewPW");
                return false;
            }
            filePW = newPasswordText;
            currentPW.IsEnabled = true;

			currentPW.Text = string.Empty;
			newPW.Text = string.Empty;
            confirmPW.Text = string.Empty;
			return true;
		}

		private void InitNativePW()
        {
            EvraRixApp.Instance.PrivacyManagerProxy.GetNativePIData(data);
            privateInfoPW = data.m_PIPW;
            filePW = data.m_FilePW;
		}

        /// <summary>
        /// Returns with no change on null; otherwise it copies the held passwords into the object
        /// that OnOK writes.
        /// </summary>
        private void FillPasswordData(PIConfigData data)
        {
            if (data == null)
            {
                return;
            }
            data.m_PIPW = privateInfoPW;
            data.m_FilePW = filePW;
        }
	}
}
