/*
 * Collects the options for a custom privacy search: which kinds of personal information to look
 * for, which document families to scan and which folders to search. OnInitDialog finds the
 * controls, hides the personal-ID option outside the ko-KR culture and fills everything from
 * GetNativePIData. The add and delete buttons edit the folder list, asking before they replace
 * folders that contain or lie inside a new one, and they refresh which buttons are enabled. When
 * the dialog closes with a true result, it raises RemoveAllListViewItem for the all-files view,
 * then gathers the settings into a new PIConfigData and passes it to SearchCust.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Talretec.Controls;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using EvraRix.AppModule;

namespace EvraRix.Dlg
{
    class CustomSearchDlg : Dialog
    {
        #region Field (Controll)
        DialogButton searchButton = null;
        Button addButton = null;
        Button deleteButton = null;
        List pathList = null;
        Check accountCheck = null;
        Check emailCheck = null;
        Check phoneNumCheck = null;
        Check regNumCheck = null;
        Check creditCheck = null;
        Check ipAddressCheck = null;
        Check addressCheck = null;
        Check personalIDCheck = null;
        Check docHwpCheck = null;
        Check docCellCheck = null;
        Check docShowCheck = null;
        Check docMSCheck = null;
        #endregion

        #region Event
        /// <summary>
        /// Raised from OnClosed with ViewType.AllFiles before the search starts; it may have no
        /// subscribers.
        /// </summary>
        public event Action<EvraRixView.ViewType> RemoveAllListViewItem;
        #endregion

        #region Constructor
        public CustomSearchDlg(Engine engine) : base(engine, "evrarix_custom_search_dlg.xml")
        {
        }
        #endregion

        #region Override
        protected override void OnInitDialog()
        {
            base.OnInitDialog();
            
            this.searchButton = (this.Find("IDC_Ok", true) as DialogButton);
            this.addButton = (this.Find("IDC_Add", true) as Button);
            if (this.addButton != null)
            {
                this.addButton.Commanding += new EventHandler(addButton_Commanding);
            }
            this.deleteButton = (this.Find("IDC_Delete", true) as Button);
            if (this.deleteButton != null)
            {
                this.deleteButton.Commanding += new EventHandler(deleteButton_Commanding);
            }
            this.pathList = (this.Find("IDC_SelectPath", true) as List);
            if (this.pathList != null)
            {
                this.pathList.Commanding += new EventHandler(pathList_Commanding);
            }
            this.accountCheck = (this.Find("IDC_AccountNum", true) as Check);
            this.emailCheck = (this.Find("IDC_EMail", true) as Check);
            this.phoneNumCheck = (this.Find("IDC_PhoneNum", true) as Check);
            this.regNumCheck = (this.Find("IDC_RegidentRegNum", true) as Check);
            this.creditCheck = (this.Find("IDC_CreaditCardNum", true) as Check);
            this.ipAddressCheck = (this.Find("IDC_IPAddress", true) as Check);
            this.addressCheck = (this.Find("IDC_Address", true) as Check);
            this.personalIDCheck = (this.Find("IDC_PersonalID", true) as Check);
            this.docHwpCheck = (this.Find("IDC_DocTypeHwp", true) as Check);
            this.docCellCheck = (this.Find("IDC_DocTypeCell", true) as Check);
            this.docShowCheck = (this.Find("IDC_DocTypeShow", true) as Check);
            this.docMSCheck = (this.Find("IDC_DocTypeMS", true) as Check);

            // The personal-ID option is shown only for ko-KR; FillConfigData still reads its state
            // while it is hidden.
            if (!EvraRixApp.ControlEngine.PathManager.CultureName.Equals("ko-KR"))
            {
                if (personalIDCheck != null)
                {
                    personalIDCheck.Visibility = AttrType.Visibility.COLLAPSED;
                }
            }

            // The list is filled from the stored folders first, so the enable states computed next
            // reflect them.
            InitWithConfigData();
            UpdateDelButton();
            UpdateSearchButton();
        }

        protected override void OnClosed()
        {
			// Only an accepted dialog starts a search, and the config object is built from the
			// current control states.
			if (this.DialogResult == true)
			{
				// 전체 파일 탭으로 이동하여 주는 Action
				if (RemoveAllListViewItem != null)
				{
					RemoveAllListViewItem(EvraRixView.ViewType.AllFiles);
				}

				PIConfigData data = new PIConfigData(); // IDS, 사용자 설정 폴더, (개인정보 타입, 문서 타입)
				FillConfigData(data);
				EvraRixApp.Instance.PrivacyManagerProxy.SearchCust(data);
			}
            base.OnClosed();
        }
        #endregion

        /// <summary>
        /// Adds a folder picked in a folder browser. The path gets a trailing separator, so C:\Data
        /// becomes C:\Data\ and, in the substring tests below, no longer matches C:\Database\. An
        /// exact duplicate is rejected. Listed ancestors of the new folder are removed one by one
        /// after confirmation. Listed descendants are collected and removed together after a single
        /// confirmation. Answering no at either prompt stops there and adds nothing.
        /// </summary>
        void addButton_Commanding(object sender, System.EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowser.ShowNewFolderButton = false;
            folderBrowser.Description = EvraRixApp.StringManager.GetString("IDS_SelectFolderToIndex");
            if (folderBrowser.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                // The browser is disposed on both paths, before any list work.
                folderBrowser.Dispose();
                return;
            }

            string selectedPath = folderBrowser.SelectedPath;
            folderBrowser.Dispose();
            if (selectedPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) != (selectedPath.Length - 1))
            {
                selectedPath = selectedPath + System.IO.Path.DirectorySeparatorChar;
            }

            if (pathList == null)
            {
                return;
            }
            // A library path is refused with a warning before any listed folder is removed.
            if (EvraRixApp.Instance.PrivacyManagerProxy.IsLibraryPath(selectedPath))
            {
                EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_Win7LibraryFolder");
                return;
            }
            List<int> childFolderIndexes = new List<int>();
            for (int i = 0; i < pathList.ItemsCount; ++i)
            {
                Data pathListData = pathList.GetItemAt(i);
                if (pathListData == null)
                {
                    continue;
                }
                string listItemStr = pathListData.ToString();
                // The exact match is tested before the ancestor test, so an equal path is reported
                // instead of being treated as its own parent.
                if (listItemStr.Equals(selectedPath))
                {
                    EvraRixApp.ControlEngine.Framework.InfoMessageUsingKey("IDS_ChooseOtherFolder");
                    return; // 다른 결과를 선택할 경우 중복된 폴더를 추가하지 않음
                }
                // The listed folder is an ancestor of the new one. After RemoveItemAt, i steps back
                // so that the item shifting into slot i is examined too.
                if (selectedPath.Contains(listItemStr))
                {
                    if (EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_IncludedParentFolder", "IDS_AppName", MessageBox.ButtonStyle.YESNO, default(IntPtr?), default(MessageBox.IconStyle), "") == (int)MessageBox.ReturnType.YES)
                    {
                        pathList.RemoveItemAt(i); // 하위 폴더 추가시 상위 폴더를 삭제
                        --i;
                    }
                    else
                    {
                        return;
                    }
                }
                // Here the listed folder lies inside the new one, for example C:\Data\Sub\ when
                // adding C:\Data\. Only its index is kept; removal waits until the loop ends and
                // the user confirms.
                if (listItemStr.Contains(selectedPath))
                {
                    childFolderIndexes.Add(i);
                }
            }
            if (childFolderIndexes.Count != 0)
            {
                if (EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_IncludedChildFolder", "IDS_AppName", MessageBox.ButtonStyle.YESNO, default(IntPtr?), default(MessageBox.IconStyle), "") != (int)MessageBox.ReturnType.YES)
                {
                    return;
                }
                for (int i = 0; i < childFolderIndexes.Count; ++i)
                {//pathlist가 실시간으로 줄어들기 때문에, 리스트에 저장된 Count를 이용해 인덱스 오프셋을 1씩 증가 시켜줌
                    // Example: with collected indexes 1 and 3, the first pass removes 1, and the
                    // second removes 3 - 1 = 2, which is the same folder after the shift.
                    int index = childFolderIndexes[i] - i;
                    Data pathListData = pathList.GetItemAt(index);
                    if (pathListData == null)
                    {
                        continue;
                    }
                    pathList.RemoveItemAt(index); // 하위폴더를 추가하기전에 하위폴더 경로를 제거
                }
            }
            // An empty SelectedPath gives LastIndexOf -1 and Length - 1 = -1, so no separator is
            // added, and this test keeps it out of the list.
            if (string.IsNullOrEmpty(selectedPath) == false)
            {
                pathList.AddItem(new Data(selectedPath));
            }
            UpdateDelButton();
            UpdateSearchButton();
        }

        /// <summary>
        /// Deletes the selected folder after a yes; the button states are refreshed either way.
        /// </summary>
        void deleteButton_Commanding(object sender, System.EventArgs e)
        {
            if (pathList != null && pathList.SelectedIndex != -1)
            {
                if (EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_WarningDeleteFolder", "IDS_AppName", MessageBox.ButtonStyle.YESNO, default(IntPtr?), default(MessageBox.IconStyle), "") == (int)MessageBox.ReturnType.YES)
                {
                    pathList.RemoveItemAt(pathList.SelectedIndex);
                }
                UpdateDelButton();
                UpdateSearchButton();
            }
        }

        void pathList_Commanding(object sender, System.EventArgs e)
        {
            UpdateDelButton();
        }

        /// <summary>
        /// Delete is enabled only while a folder is selected.
        /// </summary>
        void UpdateDelButton()
        {
            if (pathList == null || deleteButton == null)
            {
                return;
            }
            deleteButton.IsEnabled = (pathList.SelectedIndex == -1) ? false : true;
        }

        /// <summary>
        /// Search is enabled only while the list holds at least one folder.
        /// </summary>
        void UpdateSearchButton()
        {
            if (pathList == null || searchButton == null)
            {
                return;
            }
            
            searchButton.IsEnabled = (pathList.ItemsCount > 0) ? true : false;
        }

        /// <summary>
        /// Returns without loading anything if any of the thirteen controls is missing, leaving
        /// them as the layout set them.
        /// </summary>
        private void InitWithConfigData()
        {
            if (accountCheck == null || emailCheck == null || phoneNumCheck == null || regNumCheck == null || creditCheck == null
			|| ipAddressCheck == null ||  addressCheck == null ||  personalIDCheck == null ||  docHwpCheck == null || docCellCheck == null ||  docShowCheck == null
			|| docMSCheck == null || pathList== null)
            {
                return;
            }
            PIConfigData originData = new PIConfigData();
			EvraRixApp.Instance.PrivacyManagerProxy.GetNativePIData(originData);						

			accountCheck.IsChecked = originData.m_Account;
			emailCheck.IsChecked = originData.m_Email;
			phoneNumCheck.IsChecked = originData.m_Telephone;
			regNumCheck.IsChecked = originData.m_Resident;
			creditCheck.IsChecked = originData.m_Credit;
			ipAddressCheck.IsChecked = originData.m_IPAddress;
			addressCheck.IsChecked = originData.m_Address;
			personalIDCheck.IsChecked = originData.m_IndentityNum;

			docHwpCheck.IsChecked = originData.m_SearchHwp;
			docCellCheck.IsChecked = originData.m_SearchCell;
			docShowCheck.IsChecked = originData.m_SearchShow;
			docMSCheck.IsChecked = originData.m_SearchMS;
			
			// Stored folders are appended in their stored order, without the duplicate or nesting
			// checks of the add button.
			for	(int i = 0; i < originData.m_SearchFolders.Count ; ++i)
			{
				pathList.AddItem(new Data(originData.m_SearchFolders[i]));
			}
        }

		/// <summary>
		/// Copies each check state into data, where anything other than true becomes false. It
		/// replaces m_SearchFolders with the list's current items in order, skipping null items.
		/// Like InitWithConfigData, it does nothing if any control is missing.
		/// </summary>
		private void FillConfigData(PIConfigData data)
		{
            if (data == null)
            {
                return;
            }
			
			if (accountCheck == null || emailCheck == null || phoneNumCheck == null || regNumCheck == null || creditCheck == null
			|| ipAddressCheck == null ||  addressCheck == null ||  personalIDCheck == null ||  docHwpCheck == null || docCellCheck == null ||  docShowCheck == null
			|| docMSCheck == null || pathList== null)
            {
                return;
            }

			data.m_Account = (accountCheck.IsChecked == true) ? true : false;
			data.m_Email = (emailCheck.IsChecked == true) ? true : false;
			data.m_Telephone = (phoneNumCheck.IsChecked == true) ? true : false;
			data.m_Resident = (regNumCheck.IsChecked == true) ? true : false;
			data.m_Credit = (creditCheck.IsChecked == true) ? true : false;
			data.m_IPAddress = (ipAddressCheck.IsChecked == true) ? true : false;
			data.m_Address = (addressCheck.IsChecked == true) ? true : false;
			data.m_IndentityNum = (personalIDCheck.IsChecked == true) ? true : false;

			data.m_SearchHwp = (docHwpCheck.IsChecked == true) ? true : false;
			data.m_SearchCell = (docCellCheck.IsChecked == true) ? true : false;
			data.m_SearchShow = (docShowCheck.IsChecked == true) ? true : false;
			data.m_SearchMS = (docMSCheck.IsChecked == true) ? true : false; 

			List<string> folders = new List<string>(); 
			for	(int i = 0; i < pathList.ItemsCount ; ++i)
			{
				Data pathListData = pathList.GetItemAt(i);
				if (pathListData == null)
				{
					continue;
				}
                folders.Add(pathListData.ToString());
			}
			data.m_SearchFolders = folders;
        }
    }
}
