namespace PelreRo.Dlg
{
    using System.Linq;
    using System.Text;
    using System.Windows;
    using Talretec.Controls;
    using Talretec.Controls.Views;
    using Talretec.Controls.Widgets;
	using EvraRix;

    /// <summary>
    /// EvraRix에 대해서
    /// </summary>
    internal sealed class AboutDlg : Talretec.Controls.Views.Dialog
    {
        private RichEdit folderInfoEdit = null;
		private Label copyrightLabel = null;

        public AboutDlg(Talretec.Controls.Engine engine)
            : base(engine, "evrarix_about_dlg.xml")
        {
        }

        protected override void OnOK()
        {
            base.OnOK();
        }

        protected override void OnInitDialog()
        {
            base.OnInitDialog();

            // If either control is missing, the method returns before any text is set, so the
            // dialog shows only its layout defaults.
            this.folderInfoEdit = this.Find("IDC_FolderInfoEdit", true) as RichEdit;

			if (this.folderInfoEdit == null)
				return;
			this.copyrightLabel = this.Find("IDC_CopyrightLabel", true) as Label;

			if (this.copyrightLabel == null)
				return;

			// 폴더정보 스트링 설정.
			System.Text.StringBuilder folderInfoStr = new System.Text.StringBuilder();

			// Six format strings from the string table each receive one folder from the proxy, in
			// the order shown; any line breaks come from the format strings themselves, since
			// nothing is added between entries.
			folderInfoStr.Append(string.Format(Engine.StringManager.GetFormatString("IDS_EvraRixCommonFolder"), EvraRixApp.Instance.PrivacyManagerProxy.GetCommonFolder()));
			folderInfoStr.Append(string.Format(Engine.StringManager.GetFormatString("IDS_EvraRixCommonDataFolder"), EvraRixApp.Instance.PrivacyManagerProxy.GetCommonDataFolder()));
			folderInfoStr.Append(string.Format(Engine.StringManager.GetFormatString("IDS_EvraRixTempFolder"), EvraRixApp.Instance.PrivacyManagerProxy.GetTempFolder()));
			folderInfoStr.Append(string.Format(Engine.StringManager.GetFormatString("IDS_EvraRixUserDataFolder"), EvraRixApp.Instance.PrivacyManagerProxy.GetUserDataFolder()));
			folderInfoStr.Append(string.Format(Engine.StringManager.GetFormatString("IDS_EvraRixSharedDataFolder"), EvraRixApp.Instance.PrivacyManagerProxy.GetSharedDataFolder()));
			folderInfoStr.Append(string.Format(Engine.StringManager.GetFormatString("IDS_EvraRixWordFolder"), EvraRixApp.Instance.PrivacyManagerProxy.GetWorkFolder()));

			// The folder text is shown but cannot be edited.
			folderInfoEdit.IsEditable = false;
			folderInfoEdit.Text = folderInfoStr.ToString();

			//Copyright

			copyrightLabel.Caption = string.Format(Engine.StringManager.GetFormatString("IDS_EvraRixCopyright"), EvraRixApp.Instance.PrivacyManagerProxy.GetEvraRixVersion());
		}
    }
}
