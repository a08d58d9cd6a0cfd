/*
 * Adds a Serilog sink that hands each event to PluginContext.Log, choosing the host method by
 * level, so plugin code logs only through Serilog.
 */
using Resto.Front.Api;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extension
{
	public static class IikoSinkExtension
	{
		public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration configuration)
		{
			return configuration.Sink(new Sink());
		}

		// Writes each event's rendered message to the iikoFront log.
		private sealed class Sink : ILogEventSink
		{
			public void Emit(LogEvent logEvent)
			{
				var message = logEvent.RenderMessage();
				// Fatal also takes this branch because levels are ordered; only this branch passes
				// the exception, so warnings and lower lose it.
				if (logEvent.Level >= LogEventLevel.Error)
				{
					PluginContext.Log.Error(message, logEvent.Exception);
				}
				else if (logEvent.Level == LogEventLevel.Warning)
				{
					PluginContext.Log.Warn(message);
				}
				else
				{
					PluginContext.Log.Info(message);
				}
			}
		}
	}
}
