using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Form = System.Windows.Forms.Form;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Application = System.Windows.Forms.Application;
using Timer = System.Windows.Forms.Timer;
using Hnc.Frame;
using Microsoft.Win32;
using Talretec.Controls;
using Talretec.Controls.Views;
using Talretec.Controls.Widgets;
using EvraRix.AppModule;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvraRix.Tests
{
    /// <summary>
    /// Starts the program as application_Startup does and plays its user.
    /// </summary>
    static class Program
    {
        /// <summary>What the user saw at each modal point: the dialogs and the message texts.</summary>
        public static readonly List<object> Seen = new List<object>();

        public static EvraRixView Start(bool keepStored = false)
        {
            if (!keepStored)
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\TALRETEC\\EvraRix", false);
                if (Directory.Exists(PrivacyManagerProxy.ReportFolder))
                    Directory.Delete(PrivacyManagerProxy.ReportFolder, true);
            }
            EvraRixApp.Instance.FrameEngine.Init("hoffice", "100", "EvraRix", null, null,
                FrameEngine.GetRealCultureName(null, FrameEngine.CreateThemeInfo("EvraRix", "100"), "EvraRix", "100", "", Hnc.Controls.Manager.PathManager.ExeDir + "optionInfo.xml"), null);
            EvraRixApp.Instance.InitNativeInstance();
            EvraRixApp.Instance.CreateFrame();
            Play();
            return EvraRixApp.Instance.privacyView;
        }

        /// <summary>Runs a command of the main window, as a click on it.</summary>
        public static void Command(string id)
        {
            EvraRixApp.Instance.privacyView.Find(id, true).Click();
        }

        /// <summary>
        /// The user's steps, one a modal point in turn; past the last, nobody is there.
        /// </summary>
        public static void Play(params Func<object, int>[] steps)
        {
            var queue = new Queue<Func<object, int>>(steps);
            Seen.Clear();
            EvraRixApp.ControlEngine.Modal = what =>
            {
                Seen.Add(what);
                return queue.Count > 0 ? queue.Dequeue()(what) : what is string ? TalretecConstant.IDNO : 0;
            };
        }

        public static int Yes(object message) => TalretecConstant.IDYES;
        public static int No(object message) => TalretecConstant.IDNO;

        /// <summary>A step that works the dialog, then clicks its OK.</summary>
        public static Func<object, int> Ok(Action<Dialog> work = null)
        {
            return what => { var dialog = (Dialog)what; work?.Invoke(dialog); dialog.Find("IDC_Ok", true).Click(); return 0; };
        }

        public static T Get<T>(this Dialog dialog, string id) where T : Widget
        {
            return (T)dialog.Find(id, true);
        }

        public static string Message(string key) => EvraRixApp.StringManager.GetString(key);

        /// <summary>Chooses the folder in the next FolderBrowserDialog and clicks its OK.</summary>
        public static void PickFolder(string path)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault();
                if (form == null)
                    return;
                timer.Stop();
                var owner = (FolderBrowserDialog)form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                owner.SelectedPath = path;
                form.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
        }

        /// <summary>A new folder of the test's own.</summary>
        public static string Folder(string name = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), "evrarix-tests", name ?? Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Doc(string folder, string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        public static void AddFolder(Dialog dialog, string folder)
        {
            PickFolder(folder);
            dialog.Find("IDC_Add", true).Click();
        }

        public static List<string> Folders(Dialog dialog)
        {
            List list = dialog.Get<List>("IDC_SelectPath");
            return Enumerable.Range(0, list.ItemsCount).Select(i => list.GetItemAt(i).ToString()).ToList();
        }

        public static void Executable(string path)
        {
            System.Diagnostics.Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        public static ListView AllFiles => EvraRixApp.Instance.privacyView.listViewList[(int)EvraRixView.ViewType.AllFiles];
        public static ListView History => EvraRixApp.Instance.privacyView.listViewList[(int)EvraRixView.ViewType.History];

        public static int IndexOf(string name)
        {
            return AllFiles.dataTable.Rows.Cast<System.Data.DataRow>().ToList().FindIndex(row => row[0].ToString() == name);
        }

        public static List<string> Names(this ListView list)
        {
            return list.dataTable.Rows.Cast<System.Data.DataRow>().Select(row => row[0].ToString()).OrderBy(name => name).ToList();
        }
    }
}
