/*
 * Base class for the menu actors: Run calls the overridable OnRun only after the static
 * initialisation flag is set. Subclasses override OnRun and return whether their action went
 * ahead.
 */
namespace EvraRix
{
	using Talretec.Controls;
	using PelreRo.Dlg;
	using EvraRix.Dlg;
	using EvraRix.AppModule;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Controls;
    using System;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Xml.Serialization;
    using System.Security.Permissions;
    using System.Security;

	using Talretec.Controls.Widgets;
	using Talretec.Controls.Views;
	using EvraRix;


	/// <summary>
	/// 제일 Super Class
	/// </summary>
	internal class EvraRixActor : IActor, IDisposable
	{
		protected static bool isInit = false;
		static EvraRixActor()
		{
			// The static constructor runs before any actor is used, so isInit is already true by
			// the time Run first checks it.
			isInit = Init();
		}

		private static bool Init()
		{
			isInit = true;
			return true;
		}

		/// <summary>
		/// Run returns false without calling OnRun while isInit is false; otherwise it passes on
		/// OnRun's result.
		/// </summary>
		public bool Run(RunEventArgs args)
		{
			if (isInit == false)
				return false;
			return this.OnRun(args);
		}

		protected virtual bool OnRun(RunEventArgs args)
		{
			return true;
		}

		public void Dispose()
		{
		}
	}
}
