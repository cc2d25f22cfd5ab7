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
    public class SearchTests
    {
        /// <summary>Documents of several types, some with finds, and the settings that search them.</summary>
        public static string Documents()
        {
            string docs = Folder();
            Doc(docs, "a.hwp", "mail kim@example.com, call 010-1234-5678 or lee@example.co.kr");
            Doc(docs, "b.docx", "resident 900101-1234567, card 1234-5678-9012-3456");
            Doc(docs, "c.cell", "nothing personal here");
            Doc(docs, "d.txt", "mail kim@example.com");
            Doc(Folder(docs + "/sub"), "e.show", "server 192.168.10.20");
            // The stored folder ends with the separator, matching how the settings dialog lists
            // folders.
            var settings = new PIConfigData { m_SearchFolders = new System.Collections.Generic.List<string> { docs + Path.DirectorySeparatorChar } };
            EvraRixApp.Instance.PrivacyManagerProxy.WriteRegistry(settings);
            return docs;
        }

        static int[] Counts(string name)
        {
            // Columns 0 and 1 are the name and folder. The remaining eight are the counts per data
            // type, in the order of PrivacyManagerProxy.Patterns, so {0, 2, 1, …} means 2 e-mails
            // and 1 phone number.
            return AllFiles.dataTable.Rows[IndexOf(name)].ItemArray.Skip(2).Cast<int>().ToArray();
        }

        [Fact]
        public void QuickSearchListsTheStoredFoldersDocumentsWithFinds()
        {
            Start();
            string docs = Documents();

            Command("IDC_QuickSearch");
            // The searches run a second apart so that they produce two stored records.
            Thread.Sleep(1000);
            Command("IDC_QuickSearch");

            // c.cell has no finds and d.txt is not a searched type, so neither gets a row.
            Assert.Equal(new[] { "a.hwp", "b.docx", "e.show" }, AllFiles.Names());
            Assert.Equal(new[] { 0, 2, 1, 0, 0, 0, 0, 0 }, Counts("a.hwp"));
            Assert.Equal(new[] { 0, 0, 0, 1, 1, 0, 0, 0 }, Counts("b.docx"));
            Assert.Equal(docs + "/sub", AllFiles.dataTable.Rows[IndexOf("e.show")][1]);
            Assert.Equal(2, Directory.GetFiles(PrivacyManagerProxy.ReportFolder).Length);
            Assert.Equal(2, History.dataTable.Rows.Count);
            // Column 1 of a history row holds the number of documents found.
            Assert.Equal(3, History.dataTable.Rows[1][1]);

            // After a restart the history is read back from the stored records, but the file list
            // starts empty.
            Start(keepStored: true);
            Assert.Equal(2, History.dataTable.Rows.Count);
            Assert.Empty(AllFiles.dataTable.Rows);
        }

        [Fact]
        public void SearchAllFindsADocumentAnywhereOnAFixedDrive()
        {
            Start();
            // A random name makes the document unique across the whole drive.
            string name = System.Guid.NewGuid().ToString("N") + ".hwp";
            Doc(Folder(), name, "mail park@example.com");

            Command("IDC_SearchAll");

            Assert.Contains(name, AllFiles.Names());
            Assert.Equal(1, History.dataTable.Rows.Count);
        }

        [Fact]
        public void CustomSearchUsesTheChosenFoldersAndTypes()
        {
            Start();
            string docs = Documents(), other = Folder();
            Doc(other, "f.xlsx", "mail choi@example.com and 010-9876-5432");
            bool okWithoutFolder = true;
            Play(Ok(dialog =>
            {
                dialog.Get<List>("IDC_SelectPath").SelectedIndex = 0;
                dialog.Find("IDC_Delete", true).Click();
                // With its only folder deleted, the dialog must not allow OK.
                okWithoutFolder = dialog.Find("IDC_Ok", true).IsEnabled;
                AddFolder(dialog, other);
                AddFolder(dialog, docs);
                // With e-mail unchecked, a.hwp counts only its phone number. With the show type
                // unchecked, e.show is skipped.
                dialog.Get<Check>("IDC_EMail").IsChecked = false;
                dialog.Get<Check>("IDC_DocTypeShow").IsChecked = false;
            }), Yes);
            // Another tab is selected first, to show that the search switches back to tab 0.
            EvraRixApp.Instance.privacyView.mainTab.SelectedIndex = 1;

            Command("IDC_CustomSearch");

            Assert.False(okWithoutFolder);
            Assert.Equal(0, EvraRixApp.Instance.privacyView.mainTab.SelectedIndex);
            Assert.Equal(new[] { "a.hwp", "b.docx", "f.xlsx" }, AllFiles.Names());
            Assert.Equal(new[] { 0, 0, 1, 0, 0, 0, 0, 0 }, Counts("a.hwp"));
            Assert.Equal(1, History.dataTable.Rows.Count);
        }

        [Theory]
        [InlineData(0, "account 110-123-456789", "phone 010-1234-5678, date 2024-01-02")]
        [InlineData(1, "write to kim.s@mail.example.com", "kim@localhost or @example.com")]
        [InlineData(2, "call 02-123-4567", "card 1234-5678-9012-3456")]
        [InlineData(3, "resident 850315-2123456", "850345-2123456 or 850315-5123456")]
        [InlineData(4, "card 4321-8765-2109-6543", "4321-8765-2109 or 4321-8765-2109-6543-1")]
        [InlineData(5, "host 10.0.0.255", "version 1.2.3 or 256.1.1.1")]
        [InlineData(6, "서울시 중구 세종대로 110", "오늘 3시 회의")]
        [InlineData(7, "licence 11-22-333333-44, passport M12345678", "M1234567 or 11-22-333333")]
        public void EachDataTypeIsFoundAndItsLookAlikesAreNot(int type, string found, string lookAlike)
        {
            Assert.Matches(PrivacyManagerProxy.Patterns[type], found);
            Assert.DoesNotMatch(PrivacyManagerProxy.Patterns[type], lookAlike);
            // The type 7 sample holds both a licence and a passport number, so it has two matches.
            // Every other sample has one.
            Assert.Equal(type == 7 ? 2 : 1, PrivacyManagerProxy.Patterns[type].Matches(found).Count);
        }

        [Theory]
        [InlineData("IDC_DocTypeHwp", ".hwp .hwpx")]
        [InlineData("IDC_DocTypeCell", ".cell")]
        [InlineData("IDC_DocTypeShow", ".show")]
        [InlineData("IDC_DocTypeMS", ".doc .docx .xls .xlsx .ppt .pptx")]
        public void EachDocumentTypeSearchesItsExtensionsAlone(string check, string extensions)
        {
            Start();
            string docs = Folder();
            // .txt and .hwp.bak belong to no document type and must never be found.
            foreach (string extension in ".hwp .hwpx .cell .show .doc .docx .xls .xlsx .ppt .pptx .txt .hwp.bak".Split(' '))
                Doc(docs, "x" + extension, "kim@example.com");
            Play(Ok(dialog =>
            {
                // Removing the item directly drops the default folder without asking for a
                // confirmation.
                dialog.Get<List>("IDC_SelectPath").RemoveItemAt(0);
                AddFolder(dialog, docs);
                foreach (string id in new[] { "IDC_DocTypeHwp", "IDC_DocTypeCell", "IDC_DocTypeShow", "IDC_DocTypeMS" })
                    dialog.Get<Check>(id).IsChecked = id == check;
            }));

            Command("IDC_CustomSearch");

            Assert.Equal(extensions.Split(' ').Select(extension => "x" + extension).OrderBy(name => name), AllFiles.Names());
        }
    }
}
