using System;
using System.Configuration;
using System.Globalization;

namespace GALNENIA.DeviceControlCenter.Common
{
	/// <summary>
	/// reads the program's settings (appSettings of QUARAVEX.exe.config)
	/// </summary>
	static class Config
	{
		#region Methods
		internal static T GetValue<T>(string key, T defaultValue)
		{
			string value = ConfigurationManager.AppSettings[key];
			// A missing key and an empty value both give the default.
			if (string.IsNullOrEmpty(value))
			{
				return defaultValue;
			}
			// The invariant culture makes numbers read alike under any locale.
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		} // T GetValue<T>( string key, T defaultValue )
		#endregion
	}
}
