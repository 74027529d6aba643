/*
 * Scans the command-line arguments and records whether an /autostart switch was given; any other
 * switch is logged and ignored.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GALNENIA.Common.Logger;

namespace GALNENIA.DeviceControlCenter.Executable
{
	/// <summary>
	/// static class holding command line parameters
	/// </summary>
	static class CommandLineArgs
	{
		#region Properties
		/// <summary>
		/// Stays false unless Parse sees the switch, and nothing resets it, so a later call can
		/// only turn it on.
		/// </summary>
		internal static bool AutoStart { get; private set; }
		#endregion

		#region Methods
		internal static void Parse(string[] args)
		{
			Trace.LogEnter("CommandLineArgs", "Parse", null, string.Join(", ", args));

			foreach (var arg in args)
			{
				// Takes the first slash followed by word characters anywhere in the argument, so
				// "x/AutoStart=1" yields "/AutoStart".
				var match = Regex.Match(arg, @"(?<argname>/\w+)");
				if (match.Success)
				{
					// Lower-casing makes the match case-insensitive, so "/AUTOSTART" also sets the
					// flag.
					switch (match.Groups["argname"].Value.ToLower())
					{
						case "/autostart":
							Trace.LogInfo("AutoStart is SET");
							AutoStart = true;
							break;

						default:
							Trace.LogWarn("unknown command line parameter ignored: '{0}'", match.Groups["argname"].Value);
							break;
					}
				}
				else
				{
					Trace.LogWarn("error parsing parameter: '{0}'", arg);
				}
			}
		}
		#endregion
	}
}
