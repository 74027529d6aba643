/*
 * Tests Trace end to end against log4net. Each test initialises Trace, writes, then calls
 * CloseAndRead, which shuts the repository down and returns the lines of the single file
 * appender's file. With level WARN, info and debug lines must be dropped, and an attached trace
 * source must come through as a WARN line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using log4net;
using log4net.Appender;
using Xunit;
using Trace = GALNENIA.Common.Logger.Trace;

namespace GALNENIA.DeviceControlCenter.Tests
{
	public class LoggingTests
	{
		[Fact]
		public void EmbeddedConfigWritesAtOrAboveLogLevelAndForwardsTraceSource()
		{
			var xmlConfig = new XmlDocument();
			xmlConfig.LoadXml(Executable.Properties.Resources.LogConfig);
			Trace.Init("DeviceControlCenter", xmlConfig.DocumentElement, "WARN");
			var traceSource = new TraceSource("DataBinding", SourceLevels.All);
			Trace.AttachToTraceSource(traceSource);
			string marker = Guid.NewGuid().ToString();

			Trace.LogInfo("info {0}", marker);
			Trace.LogEnter("LoggingTests", "debug " + marker);
			Trace.LogWarn("warn {0}", marker);
			Trace.LogError("error {0}", marker);
			traceSource.TraceEvent(TraceEventType.Error, 40, "binding " + marker);

			var lines = CloseAndRead().Where(line => line.Contains(marker)).ToList();
			// Of the five calls, only warn, error and the forwarded trace event are at WARN or
			// above; the marker filters out lines left in the file by other runs.
			Assert.Equal(3, lines.Count);
			Assert.Contains("WARN", lines[0]);
			Assert.Contains("ERROR", lines[1]);
			Assert.Contains("DataBinding Error: 40 : binding", lines[2]);
		}

		[Fact]
		public void ConfigFileSetsAppenderAndLevel()
		{
			string logFile = Path.GetTempFileName();
			string configFile = Path.GetTempFileName();
			File.WriteAllText(configFile, "<log4net><appender name='File' type='log4net.Appender.FileAppender'><file value='" + logFile + "' />"
				+ "<layout type='log4net.Layout.PatternLayout' value='%level %message%newline' /></appender>"
				+ "<root><level value='DEBUG' /><appender-ref ref='File' /></root></log4net>");

			Trace.Init("DeviceControlCenter", configFile, null);
			Trace.LogEnter("LoggingTests", "ConfigFileSetsAppenderAndLevel");

			Assert.Contains("DEBUG enter LoggingTests.ConfigFileSetsAppenderAndLevel", string.Join("\n", CloseAndRead()));
		}

		private static string[] CloseAndRead()
		{
			// The file path is read before Close, because Shutdown closes the appenders; Single
			// fails the test unless exactly one file appender is configured.
			string logFile = LogManager.GetRepository(typeof(Trace).Assembly).GetAppenders().OfType<FileAppender>().Single().File;
			Trace.Close();
			return File.ReadAllLines(logFile);
		}
	}
}
