using System;
using System.Windows;
using GALNENIA.Common.Logger;

namespace GALNENIA.DeviceControlCenter.Engine
{
	/// <summary>
	/// engine of the device control center; it stops when the user closes its main window
	/// </summary>
	class Engine
	{
		#region Properties
		/// <summary>
		/// event signals that the engine has stopped
		/// </summary>
		internal event EventHandler Stopped;
		#endregion

		#region Methods
		internal void Init()
		{
			Trace.LogEnter("Engine", "Init");
			Trace.LogInfo("engine started");
		} // void Init()

		/// <summary>
		/// shows, restores and activates the main window on the application's UI dispatcher; called from any thread
		/// </summary>
		internal void ShowMainWindow()
		{
			Trace.LogEnter("Engine", "ShowMainWindow");
			// BeginInvoke returns at once; the window must be touched only on the thread of the
			// application dispatcher.
			Application.Current.Dispatcher.BeginInvoke(new Action(ShowMainWindowOnDispatcher));
		} // void ShowMainWindow()
		#endregion

		#region Local Members
		private Window _MainWindow = null;

		private void ShowMainWindowOnDispatcher()
		{
			if (_MainWindow == null)
			{
				_MainWindow = new Window { Title = Common.Properties.Resources.MessageBoxCaption };
				_MainWindow.Closed += MainWindow_Closed;
			}
			_MainWindow.Show();
			// Show does not restore a minimized window, so it is set to Normal before Activate.
			if (_MainWindow.WindowState == WindowState.Minimized)
			{
				_MainWindow.WindowState = WindowState.Normal;
			}
			_MainWindow.Activate();
		} // void ShowMainWindowOnDispatcher()

		private void MainWindow_Closed(object sender, EventArgs e)
		{
			Trace.LogInfo("main window closed, engine stopped");
			// Raised on the UI thread; nothing happens when no handler is attached.
			Stopped?.Invoke(this, EventArgs.Empty);
		} // void MainWindow_Closed( object sender, EventArgs e )
		#endregion
	}
}
