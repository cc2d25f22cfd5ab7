namespace EvraRix
{
	using System.Windows;
	using System.Diagnostics;
	using System.IO;
	using Talretec.Controls;
	using Talretec.Controls.Widgets;
	using Talretec.Controls.Views;
	using EvraRix;
	using EvraRix.Dlg;
	using System.Data;

	/// <summary>
	/// 개인정보를 포함한 파일 삭제
	/// </summary>
	internal class DeleteFileDlgActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			EvraRixApp.Instance.privacyView.DeleteFile();
			return true;
		}
	}

	/// <summary>
	/// 선택된 문서 열기
	/// </summary>
	internal class OpenDocActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			// The selected tab index is also the index into listViewList, so tabs and lists must
			// stay in the same order.
			int i = EvraRixApp.Instance.privacyView.mainTab.SelectedIndex;
			ListView target = EvraRixApp.Instance.privacyView.listViewList[i];

			// Acts on the first checked row only; column 0 holds the file name as Data and
			// column 1 the folder path as a string.
			if (target.CheckableIndexes.Count == 0)
				return false;
			DataRow dr = target.dataTable.Rows[target.CheckableIndexes[0]];
			Data fileNameData = dr[0] as Data;
			string folderStr = dr[1] as string;

			if (fileNameData == null || string.IsNullOrWhiteSpace(folderStr))
			{
				return false;
			}
			// The path is built as folder, separator, caption; e.g. "C:\docs" and "a.hwp" give
			// "C:\docs\a.hwp", which the shell opens with its associated program.
			Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = folderStr + Path.DirectorySeparatorChar + fileNameData.Caption });

			return true;
		}
	}

	/// <summary>
	/// 선택된 폴더로 이동
	/// </summary>
	internal class OpenFolderActor : EvraRixActor
	{
		protected override bool OnRun(RunEventArgs args)
		{
			int i = EvraRixApp.Instance.privacyView.mainTab.SelectedIndex;
			ListView target = EvraRixApp.Instance.privacyView.listViewList[i];
			if (target.CheckableIndexes.Count == 0)
				return false;
			DataRow dr = target.dataTable.Rows[target.CheckableIndexes[0]];
			string folderStr = dr[1] as string;

			if (string.IsNullOrWhiteSpace(folderStr))
				return false;
			// Passing a folder path to the shell opens it in the file browser.
			Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = folderStr });

			return true;
		}
	}
}
