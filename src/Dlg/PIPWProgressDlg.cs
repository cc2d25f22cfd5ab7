using Talretec.Controls.Views;
using EvraRix.AppModule;

namespace EvraRix.Dlg
{
    /// <summary>
    /// Runs over the checked files while it is shown: masks the chosen data (isPI) or sets the
    /// stored document password, then brings the list in line and closes.
    /// </summary>
    class PIPWProgressDlg : Dialog
    {
        private readonly bool isPI;
        private readonly PIConfigData data;

        public PIPWProgressDlg(Talretec.Controls.Engine engine, bool isPI)
            : this(engine, isPI, null)
        {
        }

        public PIPWProgressDlg(Talretec.Controls.Engine engine, bool isPI, PIConfigData data)
            : base(engine, "evrarix_pipw_progress_dlg.xml")
        {
            this.isPI = isPI;
            this.data = data;
        }

        protected override void OnInitDialog()
        {
            base.OnInitDialog();

            foreach (string path in EvraRixApp.Instance.privacyView.GetCheckedFiles())
            {
                if (isPI)
                {
                    EvraRixApp.Instance.PrivacyManagerProxy.ProtectFile(path, data);
                }
                else
                {
                    EvraRixApp.Instance.PrivacyManagerProxy.SetFilePassword(path);
                }
            }
            EvraRixApp.Instance.privacyView.UpdatePIPWListViewData(isPI);
            OnOK();
        }
    }
}
