using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GALNENIA.Common.Logger;
using GALNENIA.DeviceControlCenter.Common;
using Trace = GALNENIA.Common.Logger.Trace;

namespace GALNENIA.DeviceControlCenter.Executable
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		private void Application_Startup(object sender, StartupEventArgs e)
		{
			Init(e.Args);
		} // void Application_Startup( object sender, StartupEventArgs e )
		private Engine.Engine _DeviceControlCenterEngine;
		private void Init(string[] args)
		{
			Thread.CurrentThread.Name = "Main";
			Trace.LogInfo("initialise error handling");
			// Handlers are attached before logging and config are set up, so that failures in the
			// rest of startup are still reported.
			DispatcherUnhandledException += App_DispatcherUnhandledException;
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

			string logconfigFilePath = Common.Config.GetValue("LogConfig", (string)null);
			string logLevel = Common.Config.GetValue("LogLevel", (string)null);
			// Without a LogConfig file path, the log configuration embedded in the resources is
			// used. logLevel may be null in both branches.
			if (!string.IsNullOrEmpty(logconfigFilePath))
			{
				Trace.Init("DeviceControlCenter", logconfigFilePath, logLevel);
			}
			else
			{
				var xmlConfig = new System.Xml.XmlDocument();
				xmlConfig.LoadXml(GALNENIA.DeviceControlCenter.Executable.Properties.Resources.LogConfig);
				Trace.Init("DeviceControlCenter", xmlConfig.DocumentElement, logLevel);
			}

			try
			{
				if (Common.Helpers.IsInTerminalSession)
				{
					Trace.LogError("Zentevik Device Control Center is not supported in remote session");
				    MessageBox.Show(Common.Properties.Resources.ERROR_RemoteSessionNotSupported, Common.Properties.Resources.MessageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					Shutdown();
                    return;
				}

				ShowErrorWindow.Init();

				Trace.AttachToTraceSource(PresentationTraceSources.DataBindingSource);
				CommandLineArgs.Parse(args);

				// Subscribed before CheckAndInit starts the receiver thread, so no activation
				// signal arrives without a handler.
				SingleInstanceApp.ActivateReceived += SingleInstanceApp_ActivateReceived;
				bool appStarted = SingleInstanceApp.CheckAndInit();
				// False means another process already owns the named event. With /autostart the
				// new process exits without bringing the running one forward.
				if (!appStarted)
				{
					if (!CommandLineArgs.AutoStart)
					{
						// show main window of running instance
						SingleInstanceApp.ActivateOtherInstance();
					}
					Shutdown();
					return;
				}

				SplashScreen splashScreen = null;
				// The splash screen exists only without /autostart. The same condition guards its
				// Close below, so splashScreen is never null there.
				if (!CommandLineArgs.AutoStart)
				{
					// show splash screen
					splashScreen = new SplashScreen("Resources\\Splashscreen_QUARAVEX.png");
					splashScreen.Show(false); // No auto close
				}

		        LoadStyles();

				// Only change this behavior if you know what you are doing!!! Don't move this part of code!!!
			    if (!SmExAudioWrapper.Init())
			    {
			        return;
			    }

                // close connection to recorder as long as the QUARAVEX instance lives
		        SpeechMike.Init();


				Trace.LogInfo("create and start engine");
				_DeviceControlCenterEngine = new Engine.Engine();
				// Subscribed before Init, so a stop raised during Init still runs the shutdown
				// sequence.
				_DeviceControlCenterEngine.Stopped += DeviceControlCenterEngine_Stopped;
				_DeviceControlCenterEngine.Init();

				// close splash screen and show main window
				if (!CommandLineArgs.AutoStart)
				{
					splashScreen.Close(TimeSpan.Zero);
					_DeviceControlCenterEngine.ShowMainWindow();
				}
			}
			catch (Exception ex)
			{
                Common.Helpers.ShowError(ex, true);
				Application.Current.Shutdown();
			}
		} // void Init( string[] args )

        private void LoadStyles()
        {
			// include general styles
			var dict = (ResourceDictionary)Application.LoadComponent(new Uri("/;component/Style/GeneralStyle.xaml", UriKind.Relative));
			Application.Current.Resources.MergedDictionaries.Add(dict);

			// include OS specific styles
            if (Environment.OSVersion.Version.Major >= 6)
            {
				var vistaDict = (ResourceDictionary)Application.LoadComponent(new Uri("/;component/Style/VistaStyleExtension.xaml", UriKind.Relative));
				Application.Current.Resources.MergedDictionaries.Add(vistaDict);
            }
            else
            {
                var xpDict = (ResourceDictionary)Application.LoadComponent(new Uri("/;component/Style/XPStyleExtension.xaml", UriKind.Relative));
                Application.Current.Resources.MergedDictionaries.Add(xpDict);
            }
		} // void LoadStyles()


		/// <summary>
		/// Raised on the ActivateReceiver thread, not the dispatcher thread. The engine is null
		/// until Init has created it.
		/// </summary>
		private void SingleInstanceApp_ActivateReceived(object sender, EventArgs e)
		{
			Trace.LogEnter("App", "SingleInstanceApp_ActivateReceived");
			// show main window
			if (this._DeviceControlCenterEngine != null)
			{
				this._DeviceControlCenterEngine.ShowMainWindow();
			}
		} // void SingleInstanceApp_ActivateReceived( object sender, EventArgs e )
		/// <summary>
		/// The receiver thread is stopped and the named event released before the devices are shut
		/// down. Trace is closed last, so the earlier steps can still log.
		/// </summary>
		private void DeviceControlCenterEngine_Stopped(object sender, EventArgs e)
		{
			Trace.LogEnter("App", "DeviceControlCenterEngine_Stopped");
			SingleInstanceApp.Stop();

            SpeechMike.Shutdown();
            SmExAudioWrapper.ShutDown();

			Trace.Close();
			Shutdown();
		} // void DeviceControlCenterEngine_Stopped( object sender, EventArgs e )
		/// <summary>
		/// The process cannot be kept alive from here. ExceptionObject need not be an Exception, so
		/// null can be passed on.
		/// </summary>
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
            Common.Helpers.ShowError(e.ExceptionObject as Exception, true);
		} // void CurrentDomain_UnhandledException( object sender, UnhandledExceptionEventArgs e )
		private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			Common.Helpers.ShowError(e.Exception, null);
			// Marking the exception handled keeps the application running after an error on the UI
			// thread.
			e.Handled = true;
		} // void App_DispatcherUnhandledException( object sender, DispatcherUnhandledExceptionEventArgs e )
	} // class App : Application
} // namespace GALNENIA.DeviceControlCenter.Executable
