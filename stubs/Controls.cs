// Stand-in for the Talretec UI framework (Talretec.Controls): the engine with its string table,
// messages and paths, the data items, the constants and the help utility. Nothing is drawn.
// At each modal point (a dialog shown, a message asked) the engine hands the moment to Modal,
// which plays the user; with nobody there a dialog closes as cancelled and a question gets No.
namespace Talretec.Controls
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Xml.Linq;
    using Hnc.Controls.Manager;

    public class Engine
    {
        public Engine(string appName, string cultureName)
        {
            AppName = appName.ToLowerInvariant();
            PathManager = new PathManager(cultureName);
            StringManager = new StringManager(AppName);
            Framework = new Framework(this);
        }

        public string AppName { get; }
        public Framework Framework { get; }
        public StringManager StringManager { get; }
        public PathManager PathManager { get; }

        /// <summary>Plays the user at a modal point: gets the dialog or the message text, returns the answer.</summary>
        public Func<object, int> Modal;

        internal int AtModal(object what, int unattended)
        {
            return Modal == null ? unattended : Modal(what);
        }
    }

    public class Framework
    {
        private readonly Engine engine;

        public Framework(Engine engine)
        {
            this.engine = engine;
        }

        public int WarningMessage(string text, string caption = null, int style = TalretecConstant.MB_OK)
        {
            return engine.AtModal(text, style == TalretecConstant.MB_YESNO ? TalretecConstant.IDNO : TalretecConstant.IDOK);
        }

        public int WarningMessageUsingKey(string key, string captionKey = null, int style = TalretecConstant.MB_OK)
        {
            return WarningMessage(engine.StringManager.GetString(key), captionKey, style);
        }

        public int WarningMessageUsingKey(string key, string captionKey, MessageBox.ButtonStyle buttons, IntPtr? owner, MessageBox.IconStyle icon, string helpId)
        {
            return WarningMessageUsingKey(key, captionKey, (int)buttons);
        }

        public int InfoMessageUsingKey(string key)
        {
            return WarningMessageUsingKey(key);
        }
    }

    /// <summary>The program's string table, Resources/{app}_strings.xml: &lt;string id="IDS_..."&gt;text&lt;/string&gt;.</summary>
    public class StringManager
    {
        private readonly XElement table;

        public StringManager(string appName)
        {
            table = XElement.Load(PathManager.ExeDir + "Resources/" + appName + "_strings.xml");
        }

        public string GetString(string key)
        {
            return table.Elements().Where(e => (string)e.Attribute("id") == key).Select(e => e.Value).FirstOrDefault() ?? key;
        }

        public string GetFormatString(string key)
        {
            return GetString(key);
        }
    }

    public class Data
    {
        public Data(string caption, object image = null, object tag = null)
        {
            Caption = caption;
            Tag = tag;
        }

        public string Caption { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            return Caption;
        }
    }

    public static class TalretecConstant
    {
        public const int MB_OK = 0, MB_YESNO = 4, IDOK = 1, IDYES = 6, IDNO = 7;
    }

    public static class MessageBox
    {
        public enum ButtonStyle { OK = TalretecConstant.MB_OK, YESNO = TalretecConstant.MB_YESNO }
        public enum IconStyle { NONE, WARNING }
        public enum ReturnType { OK = TalretecConstant.IDOK, YES = TalretecConstant.IDYES, NO = TalretecConstant.IDNO }

        public static ReturnType Show(Engine engine, string text, string caption, ButtonStyle buttons, IconStyle icon)
        {
            return (ReturnType)engine.Framework.WarningMessage(text, caption, (int)buttons);
        }
    }

    public static class AttrType
    {
        public enum Visibility { Visible, Hidden, COLLAPSED }
    }

    public class RunEventArgs : EventArgs
    {
    }

    public interface IActor
    {
        bool Run(RunEventArgs args);
    }

    public static class HelpUtil
    {
        /// <summary>Opens the program's help page, Resources/{app}_help.html, with the desktop's opener.</summary>
        public static void DoHelp(Engine engine, string topic, object owner)
        {
            string page = PathManager.ExeDir + "Resources/" + engine.AppName + "_help.html";
            Process.Start(new ProcessStartInfo("xdg-open", "\"" + page + "\"") { UseShellExecute = false });
        }
    }
}
