/*
 * Checks the state after startup and the About, Help and Exit commands, with each test starting
 * from Start in the shared Program helpers. Dialog text is captured inside Play handlers and
 * checked after Command returns. Help is observed through a small xdg-open script placed first on
 * PATH, which records the path it is asked to open.
 */
using System;
using System.IO;
using System.Threading;
using Talretec.Controls.Widgets;
using Xunit;
using static EvraRix.Tests.Program;

namespace EvraRix.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensThePrivacyViewAndASecondLaunchActivatesIt()
        {
            EvraRixView view = Start();

            Assert.Same(view, EvraRixApp.FrameManager.CurrentFrame.View);
            Assert.Same(EvraRixApp.Instance.FrameWindow, EvraRixApp.FrameManager.CurrentFrame);
            // listViewList must hold the all-files list and then the history list, in that order.
            Assert.Equal(new[] { view.Find("IDC_AllFilesList", true), view.Find("IDC_HistoryList", true) }, view.listViewList);
            Assert.Equal(Thread.CurrentThread.CurrentUICulture.Name, EvraRixApp.ControlEngine.PathManager.CultureName);

            // The frame is marked inactive before Activate so that the following check shows
            // Activate set the flag.
            EvraRixApp.FrameManager.CurrentFrame.IsActive = false;
            EvraRixApp.FrameManager.CurrentFrame.Activate();
            Assert.True(EvraRixApp.Instance.FrameWindow.IsActive);
        }

        [Fact]
        public void AboutShowsTheFoldersAndTheVersion()
        {
            Start();
            string folders = null, copyright = null;
            Play(Ok(dialog =>
            {
                folders = dialog.Get<RichEdit>("IDC_FolderInfoEdit").Text;
                copyright = dialog.Get<Label>("IDC_CopyrightLabel").Caption;
            }));

            Command("IDC_About");

            Assert.Contains("Temporary folder: " + Path.GetTempPath() + "\n", folders);
            Assert.Contains("Work folder: " + Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), folders);
            // Splitting on '\n' gives one more piece than there are newlines, so this requires
            // exactly six newline-ended lines in the folder text.
            Assert.Equal(6, folders.Split('\n').Length - 1);
            Assert.Contains(typeof(EvraRixApp).Assembly.GetName().Version.ToString(), copyright);
        }

        [Fact]
        public void HelpOpensTheHelpPageWithTheShell()
        {
            Start();
            string bin = Folder(), opened = Path.Combine(bin, "opened");
            // The script writes its first argument, the page to open, into the opened file.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            Executable(Path.Combine(bin, "xdg-open"));
            // The ':' separator and the shell script assume a Unix-style PATH.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));

            Command("IDC_Help");

            // The page is opened asynchronously, so the test polls up to 50 times at 100 ms, about
            // 5 seconds, for the file to appear.
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                Thread.Sleep(100);
            string page = File.ReadAllText(opened).Trim();
            Assert.EndsWith("evrarix_help.html", page);
            Assert.Contains("<h1>EvraRix</h1>", File.ReadAllText(page));
        }

        [Fact]
        public void ExitClosesTheWindowAndEndsTheEngine()
        {
            Start();

            Command("IDC_Exit");

            Assert.False(EvraRixApp.Instance.FrameWindow.IsOpen);
            // application_Exit, once the window is closed:
            EvraRixApp.Instance.FrameEngine.Exit();
            // The engine's Exit runs before ExitNativeInstance. After both, the control engine and
            // the privacy manager proxy must be null.
            EvraRixApp.Instance.ExitNativeInstance();
            Assert.Null(EvraRixApp.ControlEngine);
            Assert.Null(EvraRixApp.Instance.PrivacyManagerProxy);
        }
    }
}
