/*
 * Hosts a WPF application inside the Visual Basic single-instance application base so only one
 * process runs. Main runs the base class, which calls OnStartup. OnStartup hooks the WPF Startup
 * and Exit events, loads the reserved native DLLs and then blocks in the WPF message loop. Startup
 * sets up the frame engine, native instance and frame, and Exit tears them down. Later launches go
 * to OnStartupNextInstance in the running process.
 */
#region Using Directives

using System;
using System.Windows;

using Hnc.Controls.Manager;
using Hnc.Frame;

#endregion

namespace EvraRix
{
	internal sealed class EvraRixAppMain : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
	{
		private System.Windows.Application _application;

		public EvraRixAppMain()
		{
			// With this set, a second launch does not run OnStartup; its arguments are forwarded
			// to OnStartupNextInstance of the running instance.
			this.IsSingleInstance = true;
		}
		[STAThread]
		public static void Main(string[] args)
		{
			EvraRixAppMain mainApp = new EvraRixAppMain();
			mainApp.Run(args);
		}
		static bool InitDependencyLoader()
		{
			HncBaseModule.DllDependencyLoader.InitDependencyLoader();

			HncBaseModule.DllDependencyLoader.LoadReservedDll(15u, 0);

			return HncBaseModule.DllDependencyLoader.LoadAllReservedDll(0);
		}

		static void ExitDependencyLoader()
		{
			HncBaseModule.DllDependencyLoader.ExitDependencyLoader();
		}

		//WindowsApplicationbass의 OnStartup
		//기존 Application 실행 코드를 여기서 모두 실행한다.
		protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs eventArgs)
		{
			_application = new System.Windows.Application();
			_application.Startup += new System.Windows.StartupEventHandler(application_Startup);
			_application.Exit += new System.Windows.ExitEventHandler(application_Exit);

			if (InitDependencyLoader() == false)
			{
				ExitDependencyLoader();
				// Returning false keeps the base class from starting its own Windows Forms message
				// loop.
				return false;
			}

			// Blocks until the WPF application shuts down, so application_Exit runs before the
			// dependency loader is exited.
			_application.Run();
			ExitDependencyLoader();
			_application.Startup -= new System.Windows.StartupEventHandler(application_Startup);
			_application.Exit -= new System.Windows.ExitEventHandler(application_Exit);
			return false;
		}
		protected override void OnStartupNextInstance(Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs eventArgs)
		{
			//Activate the first instance of the application.
			if (EvraRixApp.FrameManager != null && EvraRixApp.FrameManager.CurrentFrame != null)
			{
				EvraRixApp.FrameManager.CurrentFrame.Activate();
			}
		}
		private void application_Startup(System.Object sender, System.Windows.StartupEventArgs e)
		{
			// One options file lies under the roaming application data folder and the other in the
			// executable directory.
			string strMachinePath = string.Format("{0}\\Hnc\\User\\Common\\{1}\\optionInfo.xml",
											Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify),
											"100");
			string strUserPath = string.Format("{0}optionInfo.xml", PathManager.ExeDir);

			EvraRixApp.Instance.FrameEngine.Init("hoffice",
				"100",
				"EvraRix",
				null, null, FrameEngine.GetRealCultureName(null, FrameEngine.CreateThemeInfo("EvraRix", "100"), "EvraRix", "100"
				, strMachinePath, strUserPath)
				, null);
			EvraRixApp.Instance.InitNativeInstance();
			EvraRixApp.Instance.CreateFrame();

		}

		private void application_Exit(System.Object sender, System.Windows.ExitEventArgs e)
		{
			// Tears down in reverse of startup: the frame engine first, then the native instance.
			EvraRixApp.Instance.FrameEngine.Exit();
			EvraRixApp.Instance.ExitNativeInstance();

		}
	}
}
