using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GALNENIA.DeviceControlCenter.Common
{
	/// <summary>
	/// window showing an exception, on a thread of its own that runs a dispatcher
	/// </summary>
	class ShowErrorWindow : Window
	{
		#region Methods
		/// <summary>
		/// starts the thread and dispatcher on which error windows are shown
		/// </summary>
		internal static void Init()
		{
			var dispatcherStarted = new ManualResetEvent(false);
			var thread = new Thread(() =>
			{
				_Dispatcher = Dispatcher.CurrentDispatcher;
				dispatcherStarted.Set();
				Dispatcher.Run();
			});
			thread.Name = "ShowErrorWindow";
			// A background thread does not keep the process alive.
			thread.IsBackground = true;
			// WPF windows need an STA thread.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// Waits until the thread has set _Dispatcher, so Show never invokes on null right
			// after Init.
			dispatcherStarted.WaitOne();
		} // void Init()

		/// <summary>
		/// shows the exception; with wait, returns when the user has closed the window
		/// </summary>
		internal static void Show(Exception ex, bool wait)
		{
			if (_Dispatcher == null)
			{
				Init();
			}
			// ShowDialog returns only when the window closes, so Invoke blocks the caller that
			// long; BeginInvoke returns at once.
			Action show = () => new ShowErrorWindow(ex).ShowDialog();
			if (wait)
			{
				_Dispatcher.Invoke(show);
			}
			else
			{
				_Dispatcher.BeginInvoke(show);
			}
		} // void Show( Exception ex, bool wait )
		#endregion

		#region Local Members
		private static Dispatcher _Dispatcher = null;

		private ShowErrorWindow(Exception ex)
		{
			Title = Properties.Resources.MessageBoxCaption;
			Width = 640;
			Height = 400;
			// IsDefault and IsCancel let Enter and Escape both close the window.
			var closeButton = new Button { Content = "OK", IsDefault = true, IsCancel = true, Width = 80, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
			closeButton.Click += (sender, e) => Close();
			var message = new TextBlock { Text = ex.Message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };
			var details = new TextBox { Text = ex.ToString(), IsReadOnly = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Margin = new Thickness(8, 0, 8, 0) };
			DockPanel.SetDock(message, Dock.Top);
			DockPanel.SetDock(closeButton, Dock.Bottom);
			// Details goes last because a DockPanel fills its remaining space with the last child.
			Content = new DockPanel { Children = { message, closeButton, details } };
		} // ShowErrorWindow( Exception ex )
		#endregion
	}
}
