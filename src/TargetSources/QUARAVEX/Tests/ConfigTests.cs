/*
 * Checks that Config.GetValue returns the null default for an unset LogConfig but reads LogLevel
 * as WARN.
 */
using GALNENIA.DeviceControlCenter.Common;
using Xunit;

namespace GALNENIA.DeviceControlCenter.Tests
{
	public class ConfigTests
	{
		[Fact]
		public void EmptySettingGivesDefault()
		{
			Assert.Null(Config.GetValue("LogConfig", (string)null));
			Assert.Equal("WARN", Config.GetValue("LogLevel", (string)null));
		}
	}
}
