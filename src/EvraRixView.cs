namespace EvraRix
{
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Linq;
	using Talretec.Controls;
	using Talretec.Controls.Views;
	using Talretec.Controls.Widgets;
	using EvraRix.AppModule;

	/// <summary>
	/// The privacy view: the AllFiles and History tabs with their lists, and the commands.
	/// </summary>
	internal class EvraRixView : View
	{
		/// <summary>
		/// In tab order, which is also the order of listViewList.
		/// </summary>
		public enum ViewType { AllFiles, History }

		public Tab mainTab;
		public List<ListView> listViewList;

		public EvraRixView(Engine engine) : base(engine, "evrarix_view.xml")
		{
			mainTab = Find("IDC_MainTab", true) as Tab;
			listViewList = new List<ListView> { Find("IDC_AllFilesList", true) as ListView, Find("IDC_HistoryList", true) as ListView };
			// AllFiles: file name (Data), folder, then the count of each data type.
			// History: the search's time (Data, its Tag the record's name), file count, then totals.
			AllFiles.dataTable.Columns.Add("FileName", typeof(object));
			AllFiles.dataTable.Columns.Add("Folder", typeof(string));
			History.dataTable.Columns.Add("Date", typeof(object));
			History.dataTable.Columns.Add("Files", typeof(int));
			foreach (ListView list in listViewList)
				for (int i = 0; i < PrivacyManagerProxy.Patterns.Length; i++)
					list.dataTable.Columns.Add("Count" + i, typeof(int));
		}

		ListView AllFiles => listViewList[(int)ViewType.AllFiles];
		ListView History => listViewList[(int)ViewType.History];

		public void AddListItem(PrivacyListViewContentsCli contents)
		{
			AllFiles.dataTable.Rows.Add(new object[] { new Data(contents.fileName), contents.folder }.Concat(contents.counts.Cast<object>()).ToArray());
		}

		public void AddHistoryListItem(PrivacyHistoryListViewContentsCli contents)
		{
			Data date = new Data(contents.date.ToString("yyyy-MM-dd HH:mm:ss"), null, contents.name);
			History.dataTable.Rows.Add(new object[] { date, contents.rows.Count }.Concat(contents.totals.Cast<object>()).ToArray());
		}

		/// <summary>
		/// Empties the list of that type and shows its tab.
		/// </summary>
		public void RemoveAllListViewItem(ViewType type)
		{
			listViewList[(int)type].dataTable.Rows.Clear();
			listViewList[(int)type].CheckableIndexes.Clear();
			mainTab.SelectedIndex = (int)type;
		}

		public int GetCheckedCount()
		{
			return AllFiles.CheckableIndexes.Count;
		}

		public List<string> GetCheckedFiles()
		{
			return AllFiles.CheckableIndexes.Select(i => FilePath(AllFiles.dataTable.Rows[i])).ToList();
		}

		/// <summary>
		/// False, after a message, when no file is checked or a checked file is gone.
		/// </summary>
		public bool PreCheckSelectedList()
		{
			if (GetCheckedCount() == 0)
			{
				EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_NoCheckedFile");
				return false;
			}
			if (GetCheckedFiles().Any(path => !File.Exists(path)))
			{
				EvraRixApp.ControlEngine.Framework.WarningMessageUsingKey("IDS_CheckedFileMissing");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Brings the rows in line with the files: the rows of files that are gone leave the list,
		/// and after masking (isPI) the counts of the
		/// types found are taken anew.
		/// </summary>
		public void UpdatePIPWListViewData(bool isPI)
		{
			for (int i = AllFiles.dataTable.Rows.Count - 1; i >= 0; i--)
			{
				DataRow row = AllFiles.dataTable.Rows[i];
				string path = FilePath(row);
				if (!File.Exists(path))
					RemoveRow(i);
				else if (isPI)
					for (int type = 0; type < PrivacyManagerProxy.Patterns.Length; type++)
						if ((int)row[type + 2] > 0)
							row[type + 2] = EvraRixApp.Instance.PrivacyManagerProxy.CountFinds(path, type);
			}
		}

		/// <summary>
		/// After a Yes, deletes the checked files and removes their rows.
		/// </summary>
		public void DeleteFile()
		{
			if (PreCheckSelectedList() == false)
			{
				UpdatePIPWListViewData(false);
				return;
			}
			if (EvraRixApp.ControlEngine.Framework.WarningMessage(string.Format(EvraRixApp.StringManager.GetFormatString("IDS_DeleteFileQuestion"), GetCheckedCount()), EvraRixApp.StringManager.GetString("IDS_AppName"), TalretecConstant.MB_YESNO) != TalretecConstant.IDYES)
				return;
			foreach (int i in AllFiles.CheckableIndexes.OrderByDescending(i => i).ToList())
			{
				File.Delete(FilePath(AllFiles.dataTable.Rows[i]));
				RemoveRow(i);
			}
		}

		static string FilePath(DataRow row)
		{
			return Path.Combine((string)row[1], ((Data)row[0]).Caption);
		}

		void RemoveRow(int index)
		{
			AllFiles.dataTable.Rows.RemoveAt(index);
			List<int> checks = AllFiles.CheckableIndexes;
			checks.Remove(index);
			for (int i = 0; i < checks.Count; i++)
				if (checks[i] > index)
					checks[i]--;
		}
	}
}
