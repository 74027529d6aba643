using System;
using System.Threading;
using GALNENIA.Common.Logger;
using GALNENIA.DeviceControlCenter.Common;

namespace GALNENIA.DeviceControlCenter.Executable
{
	static class SingleInstanceApp
	{
		#region Constants
		private const string c_Name = "ZentevikDeviceControlCenter_SingleInstance";
		#endregion

		#region Properties
		/// <summary>
		/// event signals arrival from other instance
		/// </summary>
		internal static event EventHandler ActivateReceived;
		#endregion

		#region Methods
		internal static bool CheckAndInit()
		{
			Trace.LogEnter("SingleInstanceApp", "CheckAndInit");
			// Only change this behavior if you know what you are doing!!! Don't move this part of code!!!
			bool isCreated;
			// The name is shared between processes, and only the first one creates the event.
			// AutoReset lets each Set wake exactly one wait.
			_SingleInstanceEvent = new EventWaitHandle(
				false, EventResetMode.AutoReset, c_Name, out isCreated);
			// The handle stays open so that ActivateOtherInstance can signal the running instance.
			// No receiver thread is started.
			if (!isCreated)
			{
				Trace.LogInfo("single instance event already exists");
				return false;
			}

			_StopActivateReceiverThreadEvent = new ManualResetEvent(false);
			_ActivateReceiverThread = new Thread(ActivateReceiverThread);
			_ActivateReceiverThread.Name = "ActivateReceiver";
			// Background, so the thread never keeps the process alive.
			_ActivateReceiverThread.IsBackground = true;
			_ActivateReceiverThread.Priority = ThreadPriority.BelowNormal;
			_ActivateReceiverThread.SetApartmentState(ApartmentState.STA);
			_ActivateReceiverThread.Start();

			return true;
		} // bool CheckAndInit()

		internal static void ActivateOtherInstance()
		{
			Trace.LogEnter("SingleInstanceApp", "ActivateOtherInstance");
			_SingleInstanceEvent.Set();
		} // void ActivateOtherInstance()

		internal static void Stop()
		{
			Trace.LogEnter("SingleInstanceApp", "Stop");
			// stop thread
			_StopActivateReceiverThreadEvent.Set();
			// Join ensures the event is no longer being waited on before it is closed.
			_ActivateReceiverThread.Join();

			// release local resources
			_SingleInstanceEvent.Close();
		} // void Stop()
		#endregion

		#region Local Members
		/// <summary>
		/// event for other instances to tell us we have to be reactivated
		/// </summary>
		private static EventWaitHandle _SingleInstanceEvent = null;
		private static Thread _ActivateReceiverThread = null;
		private static ManualResetEvent _StopActivateReceiverThreadEvent = null;

		/// <summary>
		/// waits in separat thread for reactivate event
		/// </summary>
		private static void ActivateReceiverThread()
		{
			Trace.LogEnter("SingleInstanceApp", "ActivateReceiverThread");

			while (true)
			{
				try
				{
					// If both events are signalled, index 0 wins, so a pending activation is
					// handled before the stop.
					int signalled = WaitHandle.WaitAny(
						new WaitHandle[] { _SingleInstanceEvent, _StopActivateReceiverThreadEvent });
					switch (signalled)
					{
						case 0: // _SingleInstanceEvent
							Trace.LogInfo("activation event arrived in ActivateReceiverThread");
							break;

						case 1: // _StopActivateReceiverThreadEvent
							Trace.LogInfo("stop thread arrived in ActivateReceiverThread");
							return; // stop thread

						default:
							throw new InvalidOperationException("INTERNAL ERROR: unknown event in ActivateReceiverThread");
					}

					// Copied locally so an unsubscribe between the check and the call cannot cause
					// a null call.
					var evtReceived = ActivateReceived;
					if (evtReceived != null)
					{
						Trace.LogInfo("ActivateReceived event fired");
						evtReceived(null, EventArgs.Empty);
					}
					else
					{
						Trace.LogInfo("no registration for ActivateReceived event");
					}
				}
				catch (Exception ex)
				{
					Helpers.ShowError(ex, "ActivateReceiverThread");
				}
			}
		} // void ActivateReceiverThread()
		#endregion
	}
}
