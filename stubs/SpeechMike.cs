// Stand-in for the SpeechMike dictation device, which cannot be had here:
// it talks to no device, only logs what the real class would do.
using GALNENIA.Common.Logger;

namespace GALNENIA.DeviceControlCenter.Common
{
	static class SpeechMike
	{
		internal static void Init()
		{
			Trace.LogInfo("SpeechMike stand-in: device connection held");
		} // void Init()

		internal static void Shutdown()
		{
			Trace.LogInfo("SpeechMike stand-in: device connection released");
		} // void Shutdown()
	}
}
