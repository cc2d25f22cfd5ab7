// Stand-in for the office suite's frame engine (Hnc.Frame), its path manager
// (Hnc.Controls.Manager) and its native DLL loader (HncBaseModule). Nothing is drawn: a frame
// window only knows whether it is open and active.
namespace Hnc.Frame
{
    using System.Globalization;
    using Talretec.Controls;

    public class FrameEngine
    {
        public Engine ControlEngine { get; private set; }
        public FrameManager FrameManager { get; } = new FrameManager();

        public void Init(string suite, string version, string appName, object owner, object splash, string cultureName, object options)
        {
            ControlEngine = new Engine(appName, cultureName);
        }

        public void Exit()
        {
            ControlEngine = null;
        }

        public static object CreateThemeInfo(string appName, string version)
        {
            return appName;
        }

        public static string GetRealCultureName(object owner, object themeInfo, string appName, string version, string machineOptionPath, string userOptionPath)
        {
            return CultureInfo.CurrentUICulture.Name;
        }
    }

    public class FrameManager
    {
        public FrameWindow CurrentFrame { get; private set; }

        /// <summary>Opens a frame window around the given view and makes it the current one.</summary>
        public FrameWindow CreateFrame(object view)
        {
            CurrentFrame = new FrameWindow { View = view, IsOpen = true, IsActive = true };
            return CurrentFrame;
        }
    }

    public class FrameWindow
    {
        public object View { get; set; }
        public bool IsOpen { get; set; }
        public bool IsActive { get; set; }

        public void Activate()
        {
            IsActive = IsOpen;
        }

        public void Close()
        {
            IsOpen = IsActive = false;
        }
    }
}

namespace Hnc.Controls.Manager
{
    using System;
    using System.IO;

    public class PathManager
    {
        public PathManager(string cultureName)
        {
            CultureName = cultureName;
        }

        /// <summary>The program's folder, ending in a separator.</summary>
        public static string ExeDir => AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

        public string CultureName { get; }
    }
}

namespace HncBaseModule
{
    /// <summary>Loads no native DLL and reports success.</summary>
    public static class DllDependencyLoader
    {
        public static void InitDependencyLoader()
        {
        }

        public static void LoadReservedDll(uint id, int flags)
        {
        }

        public static bool LoadAllReservedDll(int flags)
        {
            return true;
        }

        public static void ExitDependencyLoader()
        {
        }
    }
}
