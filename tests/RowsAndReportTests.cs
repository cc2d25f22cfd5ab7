using System.IO;
using System.Linq;
using System.Threading;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using EvraRix.AppModule;
using Xunit;
using static EvraRix.Tests.Program;

namespace EvraRix.Tests
{
    public class RowsAndReportTests
    {
        [Fact]
        public void DeleteRemovesTheCheckedFilesAndRowsAfterYes()
        {
            // The returned folder holds the searched documents, with the rows for a.hwp and e.show
            // checked.
            string docs = ProtectionTests.SearchAndCheck("a.hwp", "e.show");
            // Answering No to the confirmation must leave both checked files on disk. The same
            // command is then repeated with Yes.
            Play(No);
            Command("IDC_DeleteFile");
            Assert.True(File.Exists(docs + "/a.hwp") && File.Exists(docs + "/sub/e.show"));

            Play(Yes);
            Command("IDC_DeleteFile");

            // The question is formatted with the number of checked rows, 2 here.
            Assert.Equal(string.Format(Message("IDS_DeleteFileQuestion"), 2), Seen[0]);
            Assert.False(File.Exists(docs + "/a.hwp") || File.Exists(docs + "/sub/e.show"));
            Assert.True(File.Exists(docs + "/b.docx"));
            Assert.Equal(new[] { "b.docx" }, AllFiles.Names());
            // After the delete no checked index may remain, since it would point at a removed row.
            Assert.Empty(AllFiles.CheckableIndexes);
        }

        [Fact]
        public void OpenDocAndOpenFolderHandTheFirstCheckedRowToTheShell()
        {
            // Nothing is checked here, so both commands must return without showing any message.
            string docs = ProtectionTests.SearchAndCheck(), opened = docs + "/opened";
            Command("IDC_OpenDoc");
            Command("IDC_OpenFolder");
            Assert.Empty(Seen);
            // Mono's shell runs an executable file itself: this document records how it was opened.
            string script = Doc(docs, "g.hwp", "#!/bin/sh\n# kim@example.com\necho \"$0\" > " + opened + "\n");
            Executable(script);
            Command("IDC_QuickSearch");
            // Two rows are checked but only the first, g.hwp, is handed to the shell. The script
            // writes its own path ($0) to show which one ran.
            AllFiles.CheckableIndexes.AddRange(new[] { IndexOf("g.hwp"), IndexOf("a.hwp") });

            Command("IDC_OpenDoc");
            // The shell starts the script on its own, so this polls for up to 5 seconds (50 × 100
            // ms).
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                Thread.Sleep(100);
            Assert.Equal(script, File.ReadAllText(opened).Trim());

            // The same for the folder column: it is pointed at the script, since Mono's shell opens no folder.
            File.Delete(opened);
            // Column 1 of a row holds the document's folder.
            AllFiles.dataTable.Rows[AllFiles.CheckableIndexes[0]][1] = script;
            Command("IDC_OpenFolder");
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                Thread.Sleep(100);
            Assert.Equal(script, File.ReadAllText(opened).Trim());
        }

        [Fact]
        public void ReportSummarizesTheChosenSearchesWithTheirRows()
        {
            Start();
            SearchTests.Documents();
            Command("IDC_QuickSearch");
            // The two searches run a second apart so that they are kept as two records. The dialog
            // is expected to list 2.
            Thread.Sleep(1000);
            Command("IDC_QuickSearch");
            string output = Folder();
            string proposedFolder = null, proposedName = null;
            int listed = 0, selected = -1;
            Play(Ok(dialog =>
            {
                List history = dialog.Get<List>("IDC_ResultHistory");
                listed = history.ItemsCount;
                selected = history.SelectedIndex;
                // Index 0 is added next to the preselected newest record (index 1), so both
                // searches go into the report. That is why the a.hwp detail line appears twice.
                history.SelectedIndexes.Insert(0, 0);
                proposedFolder = dialog.Get<Edit>("IDC_FilePath").Text;
                proposedName = dialog.Get<Edit>("IDC_FileName").Text;
                PickFolder(output);
                dialog.Find("IDC_SelectFolder", true).Click();
                dialog.Get<Edit>("IDC_FileName").Text = "report.hwp";
                dialog.Get<Check>("IDC_IncludeDetails").IsChecked = true;
            }));

            Command("IDC_ResultReport");

            Assert.Equal(2, listed);
            Assert.Equal(1, selected);
            Assert.Equal(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), proposedFolder);
            Assert.Matches(@"^EvraRix_\d{14}\.hwp$", proposedName);
            string[] report = File.ReadAllLines(output + "/report.hwp");
            Assert.Equal(8, report.Length);
            Assert.Contains("files: 3  account: 0  e-mail: 2  phone: 1  resident: 1  card: 1  IP: 1", report[0]);
            Assert.Equal(2, report.Count(line => line.StartsWith("\t") && line.EndsWith("a.hwp\t0\t2\t1\t0\t0\t0\t0\t0")));
        }

        [Fact]
        public void ReportDialogKeepsTheFiftyNewestRecords()
        {
            Start();
            Directory.CreateDirectory(PrivacyManagerProxy.ReportFolder);
            // This gives 60 names of 14 digits, with the suffix running from 10 to 69. Because
            // they are fixed-width, name order is also age order.
            string[] names = Enumerable.Range(10, 60).Select(i => "200001010000" + i).ToArray();
            foreach (string name in names)
                File.WriteAllText(PrivacyManagerProxy.ReportFolder + name, "");
            string selected = null;
            Play(dialog => { List history = ((Dialog)dialog).Get<List>("IDC_ResultHistory"); selected = (string)history.GetItemAt(history.SelectedIndex).Tag; return 0; });

            Command("IDC_ResultReport");

            // Opening the dialog keeps the 50 newest records, so the ten oldest (suffixes 10 to
            // 19) are deleted.
            Assert.Equal(names.Skip(10), Directory.GetFiles(PrivacyManagerProxy.ReportFolder).Select(Path.GetFileName).OrderBy(name => name));
            // The newest record is preselected.
            Assert.Equal(names.Last(), selected);
        }

        [Theory]
        [InlineData("IDS_ErrorNoSelectHistory", "report.hwp", "")]
        [InlineData("IDS_ErrorInvalidFileName", "re/port.hwp", "")]
        [InlineData("IDS_ErrorInvalidFolderName", "report.hwp", "/missing")]
        public void ReportRefusesWithoutARecordAGoodNameOrAFolder(string key, string name, string folderSuffix)
        {
            Start();
            SearchTests.Documents();
            Command("IDC_QuickSearch");
            string output = Folder();
            Play(Ok(dialog =>
            {
                if (key == "IDS_ErrorNoSelectHistory")
                    dialog.Get<List>("IDC_ResultHistory").SelectedIndex = -1;
                dialog.Get<Edit>("IDC_FilePath").Text = output + folderSuffix;
                dialog.Get<Edit>("IDC_FileName").Text = name;
            }));

            Command("IDC_ResultReport");

            // Only the text before the first placeholder is compared, because the shown message
            // may be formatted with values.
            Assert.StartsWith(Message(key).Split('{')[0], (string)Seen[1]);
            // A refused report writes nothing into the chosen folder.
            Assert.Empty(Directory.GetFileSystemEntries(output));
        }
    }
}
