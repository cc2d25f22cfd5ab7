/*
 * Edits the search settings: eight personal-data types, four document types and a list of folders
 * to search. OnInitDialog looks up each control by id in the XML layout, wires its Commanding
 * event and loads the stored values from the privacy manager proxy. Every handler then recomputes
 * whether the delete and OK buttons are enabled. Adding a folder keeps the list free of duplicates
 * and of folders nested in one another, and asks the user which one to keep. OnOK copies the
 * control state into a new PIConfigData and writes it through the proxy before the dialog closes.
 */
namespace EvraRix.Dlg
{
    using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Windows;
    using Talretec.Controls;
    using Talretec.Controls.Views;
	using Talretec.Controls.Widgets;
	using EvraRix.AppModule;
	using System.IO;
	using Microsoft.Win32;

    /// <summary>
    /// 설정 대화상자
    /// </summary>
    internal class ConfigDlg : Talretec.Controls.Views.Dialog
	{
        /// <summary>
        /// The OK button; it is enabled only while IsOptionChecked holds.
        /// </summary>
        private DialogButton settingButton		= null;
        private Button addButton				= null;
        private Button deleteButton				= null;
        /// <summary>
        /// Holds the search folders as Data items whose ToString gives the path; folders added
        /// through addButton end with a directory separator.
        /// </summary>
        private List pathList					= null;

        private Talretec.Controls.Widgets.Check accountCheck			= null;
        private Talretec.Controls.Widgets.Check emailCheck			= null;
        private Talretec.Controls.Widgets.Check phoneNumCheck		= null;
        private Talretec.Controls.Widgets.Check regNumCheck			= null;
        private Talretec.Controls.Widgets.Check creditCheck			= null;
        private Talretec.Controls.Widgets.Check ipAddressCheck		= null;
        private Talretec.Controls.Widgets.Check addressCheck			= null;
        private Talretec.Controls.Widgets.Check personalIDCheck		= null;

        private Talretec.Controls.Widgets.Check docHwpCheck			= null;
        private Talretec.Controls.Widgets.Check docCellCheck			= null;
        private Talretec.Controls.Widgets.Check docShowCheck			= null;
		private Talretec.Controls.Widgets.Check docMSCheck			= null;

		List<string> searchFolders = new List<string>();
        /// <summary>
        /// Only the layout file is bound here; the controls cannot be used until OnInitDialog has
        /// found them.
        /// </summary>
        public ConfigDlg(Talretec.Controls.Engine engine) : base(engine, "evrarix_config_dlg.xml")
        {
        }

        protected override void OnInitDialog()
        {
            // The base call comes first so that Find can locate the controls from the layout.
            base.OnInitDialog();

			// A Find that fails leaves its field null, and every later use checks for null; a
			// single missing check makes IsOptionChecked false, which keeps OK disabled.
			this.settingButton = this.Find("IDC_Ok", true) as DialogButton;
			this.addButton = this.Find("IDC_Add", true) as Button;
			if (this.addButton != null)
				this.addButton.Commanding += addButton_Commanding;

			this.deleteButton = this.Find("IDC_Delete", true) as Button;
			if (this.deleteButton != null)
				this.deleteButton.Commanding += deleteButton_Commanding;

			// All twelve checks share check_Commanding, which only re-evaluates the OK button.
			this.accountCheck = this.Find("IDC_AccountNum", true) as Talretec.Controls.Widgets.Check;
			if (this.accountCheck != null)
				this.accountCheck.Commanding += check_Commanding;

			this.emailCheck = this.Find("IDC_EMail", true) as Talretec.Controls.Widgets.Check;
			if (this.emailCheck != null)
				this.emailCheck.Commanding += check_Commanding;

			this.phoneNumCheck = this.Find("IDC_PhoneNum", true) as Talretec.Controls.Widgets.Check;
			if (this.phoneNumCheck != null)
				this.phoneNumCheck.Commanding += check_Commanding;

			this.regNumCheck = this.Find("IDC_RegidentRegNum", true) as Talretec.Controls.Widgets.Check;
			if (this.regNumCheck != null)
				this.regNumCheck.Commanding += check_Commanding;

			this.creditCheck = this.Find("IDC_CreaditCardNum", true) as Talretec.Controls.Widgets.Check;
			if (this.creditCheck != null)
				this.creditCheck.Commanding += check_Commanding;

			this.ipAddressCheck = this.Find("IDC_IPAddress", true) as Talretec.Controls.Widgets.Check;
			if (this.ipAddressCheck != null)
				this.ipAddressCheck.Commanding += check_Commanding;

			this.addressCheck = this.Find("IDC_Address", true) as Talretec.Controls.Widgets.Check;
			if (this.addressCheck != null)
				this.addressCheck.Commanding += check_Commanding;

			this.personalIDCheck = this.Find("IDC_PersonalID", true) as Talretec.Controls.Widgets.Check;
			if (this.personalIDCheck != null)
				this.personalIDCheck.Commanding += check_Commanding;

			this.docHwpCheck = this.Find("IDC_DocTypeHwp", true) as Talretec.Controls.Widgets.Check;
			if (this.docHwpCheck != null)
				this.docHwpCheck.Commanding += check_Commanding;

			this.docCellCheck = this.Find("IDC_DocTypeCell", true) as Talretec.Controls.Widgets.Check;
			if (this.docCellCheck != null)
				this.docCellCheck.Commanding += check_Commanding;

			this.docShowCheck = this.Find("IDC_DocTypeShow", true) as Talretec.Controls.Widgets.Check;
			if (this.docShowCheck != null)
				this.docShowCheck.Commanding += check_Commanding;

			this.docMSCheck = this.Find("IDC_DocTypeMS", true) as Talretec.Controls.Widgets.Check;
			if (this.docMSCheck != null)
				this.docMSCheck.Commanding += check_Commanding;

			this.pathList = this.Find("IDC_SelectPath", true) as List;
			if (this.pathList != null)
				this.pathList.Commanding += pathList_Commanding;

			//2012.07.20 - 주민등록번호 표시일 경우
			if (EvraRixApp.ControlEngine.PathManager.CultureName.Equals("ko-KR") == false)
			{
				// Outside ko-KR the personal ID check is hidden, but its value is still loaded,
				// saved and counted by IsOptionChecked.
				if (this.personalIDCheck != null)
					this.personalIDCheck.Visibility = Talretec.Controls.AttrType.Visibility.Hidden;
			}

			// Values are loaded before the buttons are updated, so the enabled states reflect the
			// stored settings.
			InitWithConfigData();
			UpdateDelButton();
			UpdateSettingButton();
        }

        protected override void OnOK()
        {
			// A fresh PIConfigData is filled from the controls; any field FillConfigData does not
			// set keeps the value the constructor gives it.
			PIConfigData runConfig = new PIConfigData();
			FillConfigData(runConfig);
			EvraRixApp.Instance.PrivacyManagerProxy.WriteRegistry(runConfig);

			base.OnOK();
        }

		void check_Commanding(object sender, EventArgs e)
		{
			UpdateSettingButton();
		}
			
		void addButton_Commanding(object sender, EventArgs e)
		{
			// The folder browser is disposed on both the cancel path and the OK path.
			System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
			folderDlg.ShowNewFolderButton = false;
			folderDlg.Description = EvraRixApp.StringManager.GetString("IDS_SelectFolderToIndex");

			if (folderDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				folderDlg.Dispose();
				return;
			}

			// With the trailing separator, "C:\Doc" becomes "C:\Doc\", so it does not match
			// "C:\Docs\" in the Contains checks below.
			string selectedPath = folderDlg.SelectedPath;
			folderDlg.Dispose();
			//마지막에 \가 없을 경우에는 붙여준다.
			if (selectedPath.LastIndexOf(Path.DirectorySeparatorChar) != (selectedPath.Length - 1))
				selectedPath += Path.DirectorySeparatorChar;

			// This check runs after the browser has closed, so a missing list silently discards
			// the chosen folder.
			if (this.pathList == null)
				return;

			// Library paths are refused with a warning before any listed folder is removed.
			if (EvraRixApp.Instance.PrivacyManagerProxy.IsLibraryPath(selectedPath))
			{
				EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_Win7LibraryFolder");
				return;
			}

			// Listed folders that lie inside the new one are only collected here; they are removed
			// after the loop, behind a single confirmation.
			var childFolderIndexes = new List<int>();
			for (int i = 0; i < this.pathList.ItemsCount; i++)
			{
				Data itemData = pathList.GetItemAt(i);
				if (itemData == null)
					continue;

				string listItemStr = itemData.ToString();
				// An exact match of an already listed folder shows an info message and changes
				// nothing.
				if (listItemStr.Equals(selectedPath))
				{
					EvraRixApp.ControlEngine.Framework.InfoMessageUsingKey("IDS_ChooseOtherFolder");	//같은 폴더라서 추가할 수 없습니다.
					return;
				}
				else if (selectedPath.Contains(listItemStr))
				{
					// The new folder lies inside an existing one; on Yes the parent is removed.
					// The loop index steps back after that removal, so the item that moves into
					// this slot is examined too.
					if (EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_IncludedParentFolder", "IDS_AppName", TalretecConstant.MB_YESNO) == TalretecConstant.IDYES)
					{
						this.pathList.RemoveItemAt(i);
						i--;
						continue;
					}
					else
					{
						return;
					}
				}

				// This is reached only when the item is neither equal to nor contained in the new
				// path, e.g. a listed "C:\Docs\A\" for a new "C:\Docs\".
				if (listItemStr.Contains(selectedPath))
				{
					childFolderIndexes.Add(i);
				}
			}

			// If the user answers No, the add is abandoned, but any parent folders removed inside
			// the loop stay removed.
			if (childFolderIndexes.Count != 0)
			{
				if (EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_IncludedChildFolder", "IDS_AppName", TalretecConstant.MB_YESNO) != TalretecConstant.IDYES)
					return;
				for (int i = 0; i < childFolderIndexes.Count; i++)
				{
					// The collected indexes ascend and each earlier removal shifts later items
					// down by one, so i is subtracted; for indexes 1 and 3, item 1 is removed
					// first and then item 3−1=2.
					int index = childFolderIndexes[i] - i;
					Data itemData = pathList.GetItemAt(index);
					if (itemData == null)
						continue;
					this.pathList.RemoveItemAt(index);
				}
			}

			if (string.IsNullOrEmpty(selectedPath) == false)
			{
				// The new folder is appended at the end and selected, which also gives the delete
				// button a selection to act on.
				this.pathList.AddItem(new Data(selectedPath, null, null));
				this.pathList.SelectedIndex = this.pathList.ItemsCount - 1;
			}

			UpdateDelButton();
			UpdateSettingButton();
		}

		void deleteButton_Commanding(object sender, EventArgs e)
		{
			// SelectedIndex -1 means nothing is selected, so there is nothing to delete.
			if (pathList == null || pathList.SelectedIndex == -1)
				return;

			// The item is removed only on Yes, but both buttons are refreshed either way.
			if (EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_WarningDeleteFolder", "IDS_AppName", TalretecConstant.MB_YESNO) == TalretecConstant.IDYES)
			{
				this.pathList.RemoveItemAt(this.pathList.SelectedIndex);
			}

			UpdateDelButton();
			UpdateSettingButton();
		}

		/// <summary>
		/// A selection change in the folder list re-evaluates both buttons.
		/// </summary>
		void pathList_Commanding(object sender, EventArgs e)
		{
			UpdateDelButton();
			UpdateSettingButton();
		}

        /// <summary>
        /// True only when at least one data type and at least one document type are checked; the ==
        /// true comparisons treat any value other than true as unchecked.
        /// </summary>
        private bool IsOptionChecked()
        {
            if (accountCheck == null || emailCheck == null || phoneNumCheck == null || regNumCheck == null || creditCheck == null || ipAddressCheck == null || addressCheck == null || personalIDCheck == null || docHwpCheck == null || docCellCheck == null || docShowCheck == null || docMSCheck == null)
                return false;

            bool isFirstTabChecked = (accountCheck.IsChecked == true || emailCheck.IsChecked == true || phoneNumCheck.IsChecked == true || regNumCheck.IsChecked == true || creditCheck.IsChecked == true || ipAddressCheck.IsChecked == true || addressCheck.IsChecked == true || personalIDCheck.IsChecked == true);
            bool isSecondTabChecked = (docHwpCheck.IsChecked == true || docCellCheck.IsChecked == true || docShowCheck.IsChecked == true || docMSCheck.IsChecked == true);

            return isFirstTabChecked && isSecondTabChecked;
        }

		private void UpdateSettingButton()
		{
			if (this.settingButton == null)
				return;

			// Keeps OK unavailable whenever the settings lack a data type or a document type.
			this.settingButton.IsEnabled = IsOptionChecked() ? true : false;
		}

		private void UpdateDelButton()
		{
			if (this.pathList == null || this.deleteButton == null)
				return;
			// Enabled whenever the list has items, regardless of selection;
			// deleteButton_Commanding checks the selection itself.
			this.deleteButton.IsEnabled = (this.pathList.ItemsCount > 0) ? true : false;
		}

		/// <summary>
		/// Requires every check and the list; if any is missing nothing is loaded and the controls
		/// keep their layout state.
		/// </summary>
		private void InitWithConfigData()
		{
			if (accountCheck == null || emailCheck == null || phoneNumCheck == null || regNumCheck == null || creditCheck == null || ipAddressCheck == null || addressCheck == null || personalIDCheck == null || docHwpCheck == null || docCellCheck == null || docShowCheck == null || docMSCheck == null || pathList == null)
				return;

			PIConfigData runConfig = new PIConfigData();

			// The proxy fills runConfig with the stored settings, which are then copied into the
			// controls.
			EvraRixApp.Instance.PrivacyManagerProxy.GetNativePIData(runConfig);

			// Note the pairings: m_Resident feeds regNumCheck and m_IndentityNum feeds
			// personalIDCheck; FillConfigData writes them back the same way.
			this.accountCheck.IsChecked = runConfig.m_Account;
			this.emailCheck.IsChecked = runConfig.m_Email;
			this.phoneNumCheck.IsChecked = runConfig.m_Telephone;
			this.regNumCheck.IsChecked = runConfig.m_Resident;
			this.creditCheck.IsChecked = runConfig.m_Credit;
			this.ipAddressCheck.IsChecked = runConfig.m_IPAddress;
			this.addressCheck.IsChecked = runConfig.m_Address;
			this.personalIDCheck.IsChecked = runConfig.m_IndentityNum;

			this.docHwpCheck.IsChecked = runConfig.m_SearchHwp;
			this.docCellCheck.IsChecked = runConfig.m_SearchCell;
			this.docShowCheck.IsChecked = runConfig.m_SearchShow;
			this.docMSCheck.IsChecked = runConfig.m_SearchMS;

			// Stored folders are appended in their stored order to whatever the list already
			// holds.
			for (int i = 0; i < runConfig.m_SearchFolders.Count; i++)
			{
				this.pathList.AddItem(new Data(runConfig.m_SearchFolders[i], null, null));
			}

			this.pathList.SelectedIndex = 0;
		}

		/// <summary>
		/// The inverse of InitWithConfigData; a null data or any missing control leaves data
		/// untouched.
		/// </summary>
		private void FillConfigData(PIConfigData data)
		{
			if (data == null)
				return;

			if (accountCheck == null || emailCheck == null || phoneNumCheck == null || regNumCheck == null || creditCheck == null || ipAddressCheck == null || addressCheck == null || personalIDCheck == null || docHwpCheck == null || docCellCheck == null || docShowCheck == null || docMSCheck == null || pathList == null)
				return;

			data.m_Account			= (accountCheck.IsChecked == true);
			data.m_Email			= (emailCheck.IsChecked == true);
			data.m_Telephone		= (phoneNumCheck.IsChecked == true);
			data.m_Resident			= (regNumCheck.IsChecked == true);
			data.m_Credit			= (creditCheck.IsChecked == true);
			data.m_IPAddress		= (ipAddressCheck.IsChecked == true);
			data.m_Address			= (addressCheck.IsChecked == true);
			data.m_IndentityNum		= (personalIDCheck.IsChecked == true);
			data.m_SearchHwp		= (docHwpCheck.IsChecked == true);
			data.m_SearchCell		= (docCellCheck.IsChecked == true);
			data.m_SearchShow		= (docShowCheck.IsChecked == true);
			data.m_SearchMS			= (docMSCheck.IsChecked == true);

			// The folder list is rebuilt in display order, skipping null items, and replaces
			// m_SearchFolders rather than adding to it.
			List<string> folderList = new List<string>();
			for (int i = 0; i < pathList.ItemsCount; i++)
			{
				Data itemData = pathList.GetItemAt(i);
				if (itemData == null)
					continue;

				folderList.Add(itemData.ToString());
			}
			data.m_SearchFolders = folderList;
        }
	}
}
