namespace EvraRix
{
	using System.Collections.Generic;
	using Hnc.Frame;
	using Talretec.Controls;
	using EvraRix.AppModule;

	/// <summary>
	/// The running program: the frame engine, the privacy manager and the main window.
	/// </summary>
	internal sealed class EvraRixApp
	{
		public static readonly EvraRixApp Instance = new EvraRixApp();

		public static FrameManager FrameManager => Instance.FrameEngine.FrameManager;
		public static Engine ControlEngine => Instance.FrameEngine.ControlEngine;
		public static StringManager StringManager => ControlEngine.StringManager;

		public FrameEngine FrameEngine { get; } = new FrameEngine();
		public PrivacyManagerProxy PrivacyManagerProxy { get; private set; }
		public EvraRixView privacyView { get; private set; }
		public FrameWindow FrameWindow { get; private set; }

		/// <summary>
		/// The main window's commands and the actors they run.
		/// </summary>
		static readonly Dictionary<string, System.Func<IActor>> Commands = new Dictionary<string, System.Func<IActor>>
		{
			{ "IDC_QuickSearch", () => new QuickSearchDlgActor() },
			{ "IDC_SearchAll", () => new SearchAllDlgActor() },
			{ "IDC_CustomSearch", () => new CustomSearchDlgActor() },
			{ "IDC_PrivacyProtection", () => new PrivacyProtectionDlgActor() },
			{ "IDC_SetDocPassword", () => new SetDocPasswordDlgActor() },
			{ "IDC_DeleteFile", () => new DeleteFileDlgActor() },
			{ "IDC_OpenDoc", () => new OpenDocActor() },
			{ "IDC_OpenFolder", () => new OpenFolderActor() },
			{ "IDC_ResultReport", () => new ResultReportActor() },
			{ "IDC_ManagePassword", () => new ManagePasswdDlgActor() },
			{ "IDC_Settings", () => new SetConfigDlgActor() },
			{ "IDC_Help", () => new HelpDlgActor() },
			{ "IDC_About", () => new HelpAboutDlgActor() },
			{ "IDC_Exit", () => new ExitActor() },
		};

		public void InitNativeInstance()
		{
			PrivacyManagerProxy = new PrivacyManagerProxy(new ResultViewSiteCli());
			PrivacyManagerProxy.ReadRegistry();
		}

		/// <summary>
		/// Opens the main window with the privacy view, joins its commands to the actors and lists
		/// the stored search history.
		/// </summary>
		public void CreateFrame()
		{
			privacyView = new EvraRixView(ControlEngine);
			foreach (var command in Commands)
			{
				IActor actor = command.Value();
				privacyView.Find(command.Key, true).Commanding += (sender, e) => actor.Run(new RunEventArgs());
			}
			FrameWindow = FrameManager.CreateFrame(privacyView);
			PrivacyManagerProxy.ListHistory();
		}

		public void ExitNativeInstance()
		{
			PrivacyManagerProxy = null;
		}
	}
}
