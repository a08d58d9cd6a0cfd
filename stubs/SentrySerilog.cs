// Stand-in for Sentry.Serilog, which is not served: a Serilog sink over the Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
	public sealed class SentrySerilogOptions : SentryOptions
	{
		/// <summary>
		/// Unset, both default to Verbose here, capturing every event; Sentry.Serilog defaults
		/// breadcrumbs to Information and events to Error.
		/// </summary>
		public LogEventLevel MinimumBreadcrumbLevel, MinimumEventLevel;
	}

	public static class SentrySink
	{
		public static LoggerConfiguration Sentry(this LoggerSinkConfiguration configuration, Action<SentrySerilogOptions> configure)
		{
			var options = new SentrySerilogOptions();
			configure(options);
			SentrySdk.Init(options);
			return configuration.Sink(new Sink(options));
		}

		private sealed class Sink : ILogEventSink, IDisposable
		{
			private readonly SentrySerilogOptions options;

			public Sink(SentrySerilogOptions options) => this.options = options;

			public void Emit(LogEvent logEvent)
			{
				var message = logEvent.RenderMessage();
				if (logEvent.Level >= options.MinimumEventLevel)
				{
					SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message });
				}
				if (logEvent.Level >= options.MinimumBreadcrumbLevel)
				{
					SentrySdk.AddBreadcrumb(message);
				}
			}

			public void Dispose() => SentrySdk.Close();
		}
	}
}
