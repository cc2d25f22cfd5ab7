/*
 * Prepares a summary report request from earlier search results. On opening, it lists the stored
 * result files in the report folder under the user's application data, deletes all but the newest
 * 50, selects the newest, and proposes a default folder and file name. The folder button replaces
 * the target folder. When the dialog closes with a true result, it checks that a history item is
 * selected, that the file name has no invalid characters and that the folder exists. It then sends
 * the selected history names, the target and the details flag to SetReportData.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using Talretec.Controls;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using EvraRix.AppModule;

namespace EvraRix.Dlg
{
	class SearchResultsReportDlg : Dialog
	{
		#region Controls
        List historyList = null;
		Edit fileName = null;
		Edit filePath = null;
		Button selFolder = null;
		Check detailCheck = null;
		#endregion

		#region Constructor
		public SearchResultsReportDlg(Talretec.Controls.Engine engine) : base(engine, "evrarix_search_results_report_dlg.xml")
		{
        }
		#endregion

		#region Override
		protected override void OnInitDialog()
        {
            base.OnInitDialog();
			
			initControl();
		} 
		#endregion

		#region Methods
		private void initControl()
		{
			this.historyList = (this.Find("IDC_ResultHistory", true) as List);
			this.fileName = (this.Find("IDC_FileName", true) as Edit);
			this.filePath = (this.Find("IDC_FilePath", true) as Edit);
			this.selFolder = (this.Find("IDC_SelectFolder", true) as Button);
            this.detailCheck = (this.Find("IDC_IncludeDetails", true) as Check);
			
			this.selFolder.Commanding += new EventHandler(selFolder_Commanding);
			
			InitSearchHistoryList();
			InitFilePathAndName();
		}
		
		private void InitFilePathAndName()
		{
			// The defaults are the user's Documents folder and a timestamped name, for example
			// EvraRix_20240102030405.hwp.
			this.filePath.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			this.fileName.Text = "EvraRix_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".hwp";
		}
		
		private void InitSearchHistoryList()
		{
			// Only top-level entries whose names start with 2 are read. Sorting by full path puts
			// them in name order, so the newest is last.
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALRETEC\\User\\EvraRix\\Report\\");
			string pattern = "2*";
			DirectoryInfo directoryInfo = new DirectoryInfo(path);
			if (directoryInfo.Exists)
			{
				string[] files = Directory.GetFiles(path, pattern, SearchOption.TopDirectoryOnly).OrderBy(file => file).ToArray();
				int count = files.Length;
				if (count > 0)
				{
					// Keeps at most 50 results. The files are sorted by their date names, so the
					// oldest are deleted.
					if (count > 50)
					{
                        for (int i = 0; i < count - 50; i++)
						{
							File.Delete(files[i]);
						}
						files = files.Skip(count - 50).ToArray();
					}
					
					count = files.Length;
					for (int i = 0; i < count; i++)
					{
                        FileInfo fileInfo = new FileInfo(files[i]);
                        DateTime creationTime = fileInfo.CreationTime;
                        // Each item shows the file's creation time, where tt gives the AM/PM
                        // designator. It also carries the file name without extension, which
                        // OnClosed reads back through Tag as the history name.
                        historyList.AddItem(new Talretec.Controls.Data(creationTime.ToString("yyyy-MM-dd tt hh:mm:ss"), null, Path.GetFileNameWithoutExtension(files[i])));
					}
					
					// Selects the last and newest entry; count is at least 1 here, so the index is
					// never negative.
					historyList.SelectedIndex = count - 1;
				}
			}
		}
		#endregion
		#region Event Methods
        void selFolder_Commanding(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowser.ShowNewFolderButton = false; // 폴더 생성 버튼 비활성화
			folderBrowser.Description = EvraRixApp.StringManager.GetString("IDS_SelectFolderMsg"); // FolderBrowserDialog의 Description 설정
			if (folderBrowser.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				folderBrowser.Dispose();
				return;
			}
			
			string selectedPath = folderBrowser.SelectedPath;
			folderBrowser.Dispose();
			// Adds a trailing separator when it is missing, so filePath holds a path such as
			// C:\Reports\.
			if (selectedPath.LastIndexOf(Path.DirectorySeparatorChar) != selectedPath.Length - 1)
			{
				selectedPath = selectedPath + Path.DirectorySeparatorChar;
			}
            this.filePath.Text = selectedPath;
        }
        #endregion

		protected override void OnClosed()
        {
			if (this.DialogResult == true)
			{
				// Several items may be selected, and each becomes one history name sent with the
				// report.
				IList<int> selectedIndexes = this.historyList.SelectedIndexes;// 스킨 리스트에 존재하는 개체를 이용하여, 2중루프를 피하고, 선택된 이름을 알아옴
				// Each failed check shows a warning and returns before SetReportData and before
				// base.OnClosed.
				if (selectedIndexes == null || selectedIndexes.Count < 1)
				{
					string errorString = EvraRixApp.StringManager.GetString("IDS_ErrorNoSelectHistory");
					MessageBox.Show(EvraRixApp.ControlEngine, errorString, "", MessageBox.ButtonStyle.OK, MessageBox.IconStyle.WARNING);
					return;
				}
				
				if (fileName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				{
					string pattern = EvraRixApp.StringManager.GetFormatString("IDS_ErrorInvalidFileName");
					string errorString = String.Format(pattern, fileName.Text);
					MessageBox.Show(EvraRixApp.ControlEngine, errorString, "", MessageBox.ButtonStyle.OK, MessageBox.IconStyle.WARNING);
					return;
				}
				
				if (!Directory.Exists(filePath.Text))
				{
					string pattern = EvraRixApp.StringManager.GetFormatString("IDS_ErrorInvalidFolderName");
					string errorString = String.Format(pattern, filePath.Text);
					MessageBox.Show(EvraRixApp.ControlEngine, errorString, "", MessageBox.ButtonStyle.OK, MessageBox.IconStyle.WARNING);
					return;
				}
				
				SummaryReportWMDataInfo data = new SummaryReportWMDataInfo();
				data.fileName = fileName.Text;
				data.filePath = filePath.Text;
				
				List<string> historyNames = new List<string>();
				
				foreach(var item in selectedIndexes)
				{
				    string historyName = this.historyList.GetItemAt(item).Tag as string;
					historyNames.Add(historyName);
				}
				
				data.historyList = historyNames;
				// Anything other than a true check state sends false.
				data.detailCheck = detailCheck.IsChecked == true ? true : false;
				
				EvraRixApp.Instance.PrivacyManagerProxy.SetReportData(data);
			}
            base.OnClosed();
		}
	}
}
