// Stand-in for the SpeechMike audio driver wrapper (SmExAudio), which cannot be had here:
// it drives no audio, only logs what the real wrapper would do, and always starts.
using GALNENIA.Common.Logger;

namespace GALNENIA.DeviceControlCenter.Common
{
	static class SmExAudioWrapper
	{
		internal static bool Init()
		{
			Trace.LogInfo("SmExAudioWrapper stand-in: audio driver started");
			return true;
		} // bool Init()

		internal static void ShutDown()
		{
			Trace.LogInfo("SmExAudioWrapper stand-in: audio driver shut down");
		} // void ShutDown()
	}
}
