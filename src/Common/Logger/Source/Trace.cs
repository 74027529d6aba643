using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using log4net;
using log4net.Config;
using log4net.Repository.Hierarchy;

namespace GALNENIA.Common.Logger
{
	/// <summary>
	/// static logger of the program, writing through log4net
	/// </summary>
	public static class Trace
	{
		#region Methods
		public static void Init(string appName, string configFilePath, string logLevel)
		{
			// Configured before the private Init, so a given level overrides the root level from
			// the configuration and the start line reaches its appenders.
			XmlConfigurator.Configure(_Repository, new FileInfo(configFilePath));
			Init(appName, logLevel);
		} // void Init( string appName, string configFilePath, string logLevel )

		public static void Init(string appName, XmlElement config, string logLevel)
		{
			XmlConfigurator.Configure(_Repository, config);
			Init(appName, logLevel);
		} // void Init( string appName, XmlElement config, string logLevel )

		public static void LogInfo(string format, params object[] args)
		{
			_Log.InfoFormat(format, args);
		} // void LogInfo( string format, params object[] args )

		public static void LogWarn(string format, params object[] args)
		{
			_Log.WarnFormat(format, args);
		} // void LogWarn( string format, params object[] args )

		public static void LogError(string format, params object[] args)
		{
			_Log.ErrorFormat(format, args);
		} // void LogError( string format, params object[] args )

		public static void LogEnter(string className, string methodName, object instance = null, string text = null)
		{
			_Log.DebugFormat("enter {0}.{1} {2} {3}", className, methodName, instance, text);
		} // void LogEnter( string className, string methodName, object instance, string text )

		/// <summary>
		/// forwards what the trace source traces into the log
		/// </summary>
		public static void AttachToTraceSource(TraceSource traceSource)
		{
			// Each call adds another listener, so attaching the same source twice logs each line
			// twice.
			traceSource.Listeners.Add(new LogTraceListener());
		} // void AttachToTraceSource( TraceSource traceSource )

		/// <summary>
		/// flushes and shuts the log down
		/// </summary>
		public static void Close()
		{
			_Repository.Shutdown();
		} // void Close()
		#endregion

		#region Local Members
		private static readonly Hierarchy _Repository = (Hierarchy)LogManager.GetRepository(typeof(Trace).Assembly);
		/// <summary>
		/// Init replaces this with a logger named after the application; until then messages go to
		/// the logger named after this type.
		/// </summary>
		private static ILog _Log = LogManager.GetLogger(typeof(Trace));

		private static void Init(string appName, string logLevel)
		{
			_Log = LogManager.GetLogger(typeof(Trace).Assembly, appName);
			// A null or empty level keeps the level the configuration set.
			if (!string.IsNullOrEmpty(logLevel))
			{
				_Repository.Root.Level = _Repository.LevelMap[logLevel];
			}
			// Written at INFO, so a level of WARN or above drops it.
			LogInfo("log started, level {0}", _Repository.Root.Level);
		} // void Init( string appName, string logLevel )

		/// <summary>
		/// writes each line of a trace source into the log
		/// </summary>
		private class LogTraceListener : TraceListener
		{
			private readonly StringBuilder _Line = new StringBuilder();

			public override void Write(string message)
			{
				_Line.Append(message);
			} // void Write( string message )

			public override void WriteLine(string message)
			{
				// The line goes in as an argument, not as the format, so braces in traced text are
				// not parsed; every trace event is logged as WARN whatever its type.
				LogWarn("{0}{1}", _Line.ToString(), message);
				_Line.Clear();
			} // void WriteLine( string message )
		} // class LogTraceListener : TraceListener
		#endregion
	} // class Trace
} // namespace GALNENIA.Common.Logger
