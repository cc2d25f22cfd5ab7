/*
 * Dialog where the user picks which personal-information categories are enabled and which
 * character masks them, then starts the run. On opening it looks up its checks and the
 * mask-character radio group, hides the personal-ID controls outside the ko-KR culture, and loads
 * the current settings from the privacy manager proxy into the shared data object. When closed
 * with a true result it copies the controls back into that same object and asks the privacy view
 * to pre-check its selected list. If the pre-check fails it refreshes the view; otherwise it opens
 * the progress dialog with the data.
 */
using System;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using EvraRix.AppModule;

namespace EvraRix.Dlg
{
    class RunPIDlg : Dialog
    {
        public RunPIDlg(Talretec.Controls.Engine engine)
            : base(engine, "evrarix_run_pi_dlg.xml")
        {
        }

        protected override void OnInitDialog()
        {
            base.OnInitDialog();

            // Each as-cast yields null when a control is missing or of another type, and
            // InitWithConfigData and FillConfigData then do nothing.
            this.accountCheck = this.Find("IDC_AccountNum", true) as Check;
            this.emailCheck = this.Find("IDC_EMail", true) as Check;
            this.phoneNumCheck = this.Find("IDC_PhoneNum", true) as Check;
            this.regNumCheck = this.Find("IDC_RegidentRegNum", true) as Check;
            this.creditCheck = this.Find("IDC_CreaditCardNum", true) as Check;
            this.ipAddressCheck = this.Find("IDC_IPAddress", true) as Check;

            this.addressCheck = this.Find("IDC_Address", true) as Check;
            this.personalIDCheck = this.Find("IDC_PersonalID", true) as Check;
            this.protectCharRadio = this.Find("IDC_ProtectChar", true) as ISelectEditable;

            // Outside ko-KR the personal-ID check, its separator and its label are hidden, but the
            // check field stays set, so its value is still loaded and saved below.
            if (false == EvraRixApp.ControlEngine.PathManager.CultureName.Equals("ko-KR") &&
                null != personalIDCheck)
            {
                personalIDCheck.Visibility = Talretec.Controls.AttrType.Visibility.Hidden;

                Separator personalIDSep = this.Find("IDC_PIProtectionSep", true) as Separator;

                if (personalIDSep != null)
                {
                    personalIDSep.Visibility = Talretec.Controls.AttrType.Visibility.Hidden;
                }

                Label personalIDLabel = this.Find("IDC_PIProtectionLabel", true) as Label;

                if (personalIDLabel != null)
                {
                    personalIDLabel.Visibility = Talretec.Controls.AttrType.Visibility.Hidden;
                }
            }



            // Runs last so that every control field is already looked up.
            InitWithConfigData();
        }

        protected override void OnClosed()
        {
            // Only a true DialogResult saves and runs; any other result goes straight to
            // base.OnClosed.
            if (true == this.DialogResult)
            {
                // Fills the same object that InitWithConfigData loaded, which is also the object
                // handed to the progress dialog.
                FillConfigData(data);

                // When the pre-check fails, the list view is refreshed and the method returns
                // early, so base.OnClosed is not reached on this path.
                if ( EvraRixApp.Instance.privacyView.PreCheckSelectedList() == false)
                {
                    EvraRixApp.Instance.privacyView.UpdatePIPWListViewData(true);
                    return;
                }


                PIPWProgressDlg dlg = new PIPWProgressDlg(this.Engine, true, data);
                dlg.ShowDialog();
            }

            base.OnClosed();
        }


        /// <summary>
        /// The values double as radio indexes (Asterisk 0, Tilde 1, LetterX 2), so the options in
        /// the layout must be in this order.
        /// </summary>
        public enum protectCharType { Asterisk, Tilde, LetterX };
        private void InitWithConfigData()
        {
            // All nine controls must exist; otherwise nothing is read from the proxy and the
            // controls keep their layout defaults.
            if (null == this.accountCheck ||
                null == this.emailCheck ||
                null == this.phoneNumCheck ||
                null == this.regNumCheck ||
                null == this.creditCheck ||
                null == this.ipAddressCheck ||
                null == this.addressCheck ||
                null == this.personalIDCheck ||
                null == this.protectCharRadio)
            {
                return;
            }


            // The proxy fills data in place, and each flag then sets its matching check.
            EvraRixApp.Instance.PrivacyManagerProxy.GetNativePIData(data);
            this.accountCheck.IsChecked = data.m_Account;
            this.emailCheck.IsChecked = data.m_Email;
            this.phoneNumCheck.IsChecked = data.m_Telephone;
            this.regNumCheck.IsChecked = data.m_Resident;
            this.creditCheck.IsChecked = data.m_Credit;
            this.ipAddressCheck.IsChecked = data.m_IPAddress;

            this.addressCheck.IsChecked = data.m_Address;
            this.personalIDCheck.IsChecked = data.m_IndentityNum;

            //Settng protect character.
            if (data.m_ProtectChar.Equals("~"))
            {
                // "~" selects index 1, "X" selects index 2, and any other string, "*" included,
                // falls back to index 0; m_ProtectChar must not be null, since Equals is called on
                // it.
                this.protectCharRadio.SelectedIndex = (int)protectCharType.Tilde;
            }
            else if (data.m_ProtectChar.Equals("X"))
            {
                this.protectCharRadio.SelectedIndex = (int)protectCharType.LetterX;
            }
            else
            {
                this.protectCharRadio.SelectedIndex = (int)protectCharType.Asterisk;
            }
        }

        private void FillConfigData(PIConfigData data)
        {
            // A null target is ignored, so nothing is saved.
            if (null == data)
            {
                return;
            }

            if (null == this.accountCheck ||
                null == this.emailCheck ||
                null == this.phoneNumCheck ||
                null == this.regNumCheck ||
                null == this.creditCheck ||
                null == this.ipAddressCheck ||
                null == this.addressCheck ||
                null == this.personalIDCheck ||
                null == this.protectCharRadio)
            {
                return;
            }

            // Comparing with true maps every state other than checked to false.
            data.m_Account = true == this.accountCheck.IsChecked;
            data.m_Email = true == this.emailCheck.IsChecked;
            data.m_Telephone = true == this.phoneNumCheck.IsChecked;
            data.m_Resident = true == this.regNumCheck.IsChecked;
            data.m_Credit = true == this.creditCheck.IsChecked;
            data.m_IPAddress = true == this.ipAddressCheck.IsChecked;
            data.m_Address = true == this.addressCheck.IsChecked;
            data.m_IndentityNum = true == this.personalIDCheck.IsChecked;

            //Settng protect character.
            if ((int)protectCharType.Asterisk == this.protectCharRadio.SelectedIndex)
            {
                // Reverse of the load mapping: index 0 gives "*", index 1 gives "~", and any other
                // index gives "X", so a loaded "*" saves back as "*".
                data.m_ProtectChar = "*";
            }
            else if ((int)protectCharType.Tilde == this.protectCharRadio.SelectedIndex)
            {
                data.m_ProtectChar = "~";
            }
            else
            {
                data.m_ProtectChar = "X";
            }
        }



        private Check accountCheck = null;
        private Check emailCheck = null;
        private Check phoneNumCheck = null;
        private Check regNumCheck = null;
        private Check creditCheck = null;
        private Check ipAddressCheck = null;
        private Check addressCheck = null;
        private Check personalIDCheck = null;
        private ISelectEditable protectCharRadio = null;

        /// <summary>
        /// One settings object per dialog, shared by loading, saving and the progress dialog.
        /// </summary>
        private EvraRix.AppModule.PIConfigData data = new EvraRix.AppModule.PIConfigData();
    }
}
