/*
 * Tests the settings dialog by calling Start, giving Play a handler for the next dialog and then
 * sending Command("IDC_Settings") to open it. Handlers run while the dialog is open. Their results
 * are copied into outer locals and checked after Command returns. Extra Play arguments give, in
 * order, the Yes or No answers to the message boxes the dialog raises. Folder paths are compared
 * in Sep form, with a trailing directory separator.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using Xunit;
using static EvraRix.Tests.Program;

namespace EvraRix.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The two arrays are read together in this order. The first test expects every box to be
        /// checked by default, and after the restart only IDC_EMail and IDC_DocTypeMS stay checked.
        /// </summary>
        static readonly string[] DataTypes = { "IDC_AccountNum", "IDC_EMail", "IDC_PhoneNum", "IDC_RegidentRegNum", "IDC_CreaditCardNum", "IDC_IPAddress", "IDC_Address", "IDC_PersonalID" };
        static readonly string[] DocTypes = { "IDC_DocTypeHwp", "IDC_DocTypeCell", "IDC_DocTypeShow", "IDC_DocTypeMS" };

        /// <summary>
        /// The dialog lists folders with a trailing separator, so a path such as /home/u/Documents
        /// is compared as /home/u/Documents/.
        /// </summary>
        static string Sep(string folder) => folder + Path.DirectorySeparatorChar;

        [Fact]
        public void SettingsStoreTheTypesAndFoldersAndShowThemNextTime()
        {
            Start();
            string docs = Folder();
            Play(Ok(dialog =>
            {
                Assert.All(DataTypes.Concat(DocTypes), id => Assert.True(dialog.Get<Check>(id).IsChecked));
                Assert.Equal(new[] { Sep(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments)) }, Folders(dialog));
                Widget ok = dialog.Find("IDC_Ok", true);
                foreach (string id in DataTypes)
                    dialog.Get<Check>(id).IsChecked = false;
                // With every data type cleared, OK must be disabled. Checking one data type again
                // enables it, so at least one data type is required.
                Assert.False(ok.IsEnabled);
                dialog.Get<Check>("IDC_EMail").IsChecked = true;
                Assert.True(ok.IsEnabled);
                foreach (string id in DocTypes)
                    dialog.Get<Check>(id).IsChecked = false;
                // The document types follow the same rule: none checked disables OK, and checking
                // IDC_DocTypeMS enables it again.
                Assert.False(ok.IsEnabled);
                dialog.Get<Check>("IDC_DocTypeMS").IsChecked = true;
                AddFolder(dialog, docs);
            }));
            Command("IDC_Settings");

            // keepStored keeps what the first run saved, so the reopened dialog must show the
            // reduced selection and the added folder.
            Start(keepStored: true);
            List<string> folders = null;
            Play(dialog =>
            {
                var form = (Dialog)dialog;
                Assert.Equal(new[] { "IDC_EMail", "IDC_DocTypeMS" }, DataTypes.Concat(DocTypes).Where(id => form.Get<Check>(id).IsChecked == true));
                folders = Folders(form);
                return 0;
            });
            Command("IDC_Settings");
            // The added folder comes after the default Documents entry, which gives exactly two
            // folders.
            Assert.Equal(Sep(docs), folders.Last());
            Assert.Equal(2, folders.Count);
        }

        [Fact]
        public void SettingsRefuseDuplicatesAndLibrariesAndReplaceNestedFolders()
        {
            Start();
            string root = Folder(), a = Folder(root + "/a"), inner = Folder(a + "/inner"), library = Folder(root + "/Libraries");
            List<string> afterParentNo = null, afterParentYes = null, afterChildYes = null, afterLibrary = null, afterDeleteNo = null, afterDeleteYes = null;
            // The seven answers are matched to the messages in order. A duplicate a gets No. The
            // first inner, whose parent a is listed, gets No. The second inner gets Yes and
            // replaces a. Adding a back over the listed inner gets Yes. The library gets No. The
            // first delete gets No and the second gets Yes.
            Play(dialog =>
            {
                var form = (Dialog)dialog;
                AddFolder(form, a);
                AddFolder(form, a);
                AddFolder(form, inner);
                afterParentNo = Folders(form);
                AddFolder(form, inner);
                afterParentYes = Folders(form);
                AddFolder(form, a);
                afterChildYes = Folders(form);
                AddFolder(form, library);
                afterLibrary = Folders(form);
                form.Get<List>("IDC_SelectPath").SelectedIndex = 0;
                form.Find("IDC_Delete", true).Click();
                afterDeleteNo = Folders(form);
                form.Find("IDC_Delete", true).Click();
                afterDeleteYes = Folders(form);
                return 0;
            }, No, No, Yes, Yes, No, No, Yes);
            Command("IDC_Settings");

            // The first entry in Seen is skipped, and the remaining seven must be exactly these
            // messages in the order the steps raised them.
            Assert.Equal(new object[] { "IDS_ChooseOtherFolder", "IDS_IncludedParentFolder", "IDS_IncludedParentFolder", "IDS_IncludedChildFolder", "IDS_Win7LibraryFolder", "IDS_WarningDeleteFolder", "IDS_WarningDeleteFolder" }.Select(key => Message((string)key)), Seen.Skip(1));
            string documents = Sep(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments));
            Assert.Equal(new[] { documents, Sep(a) }, afterParentNo);
            Assert.Equal(new[] { documents, Sep(inner) }, afterParentYes);
            Assert.Equal(new[] { documents, Sep(a) }, afterChildYes);
            // Refusing the library folder or the first delete leaves the list unchanged.
            Assert.Equal(afterChildYes, afterLibrary);
            Assert.Equal(afterChildYes, afterDeleteNo);
            // Index 0 was selected, so the confirmed delete removes Documents and leaves only a.
            Assert.Equal(new[] { Sep(a) }, afterDeleteYes);
        }
    }
}
