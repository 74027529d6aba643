using System;
using System.Runtime.InteropServices;
using GALNENIA.Common.Logger;

namespace GALNENIA.DeviceControlCenter.Common
{
	static class Helpers
	{
		#region Properties
		/// <summary>
		/// true when the program runs in a remote desktop (terminal services) session
		/// </summary>
		internal static bool IsInTerminalSession
		{
			// GetSystemMetrics gives nonzero for SM_REMOTESESSION inside a remote desktop session.
			get { return GetSystemMetrics(c_SM_REMOTESESSION) != 0; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// logs the exception and shows it; a fatal one returns when the user has closed the error window
		/// </summary>
		internal static void ShowError(Exception ex, bool fatal)
		{
			// Logged before the window opens, so the error is in the log even while a fatal one
			// waits for the user.
			Trace.LogError("{0}error: {1}", fatal ? "fatal " : "", ex);
			ShowErrorWindow.Show(ex, fatal);
		} // void ShowError( Exception ex, bool fatal )

		internal static void ShowError(Exception ex, string location)
		{
			Trace.LogError("error in {0}: {1}", location, ex);
			ShowErrorWindow.Show(ex, false);
		} // void ShowError( Exception ex, string location )
		#endregion

		#region Local Members
		private const int c_SM_REMOTESESSION = 0x1000;

		[DllImport("user32.dll")]
		private static extern int GetSystemMetrics(int index);
		#endregion
	}
}
