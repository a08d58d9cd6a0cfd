/*
 * Entry point of the plugin: the constructor builds the Serilog logger, starts the view session,
 * then passes the subscription stack to Main.Run to fill. Dispose undoes this in reverse: it stops
 * Main, disposes the subscriptions newest first, shuts the view session down and flushes logs. If
 * startup throws, the constructor calls Dispose on the partly built state and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.BeInTouch.App.Helpers.Config;
using Plugin.BeInTouch;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;

namespace Plugin
{
	[PluginLicenseModuleId(21016318)]
	public sealed class EntryPoint : IFrontPlugin
	{
		/// <summary>
		/// Reported both as the ReleaseVersion log property and as the Sentry release.
		/// </summary>
		private const string version = "2.24.17";
		/// <summary>
		/// Selects which config is loaded, and is sent as ReleaseType and as the Sentry
		/// environment.
		/// </summary>
		private const string release = "dev";

		/// <summary>
		/// A stack, so Dispose releases subscriptions in the reverse order they were added.
		/// </summary>
		private readonly Stack<IDisposable> subscriptions = new Stack<IDisposable>();

		public EntryPoint()
		{
			try
			{
				// Runs first so that failures in the later steps can already be logged.
				InitializeComponents();
				ViewSession.Initialize();
				Main.Run(subscriptions);
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
				// Every step in Dispose catches its own errors, so it can clean up whatever part
				// of startup succeeded.
				Dispose();
				throw;
			}
		}

		private void InitializeComponents()
		{
			InitializeLogger();
		}

		private static void InitializeLogger()
		{
			var config = new BeInTouchConfigHelper().Load(release);
			// With no host terminal, the TerminalId property is null rather than throwing.
			var terminal = PluginContext.Operations.GetHostTerminal()?.Id.ToString();

			Log.Logger = new LoggerConfiguration()
				.Enrich.WithProperty("Token", config.Token)
				.Enrich.WithProperty("TerminalId", terminal)
				.Enrich.WithProperty("ProjectName", "iiko-bit")
				.Enrich.WithProperty("SourceName", "plugin")
				.Enrich.WithProperty("ReleaseVersion", version)
				.Enrich.WithProperty("ReleaseType", release)
				.WriteTo.Http(requestUri: "https://log-collector.example", queueLimitBytes: null)
				.WriteTo.Sentry(item =>
				{
					item.Dsn = "https://SENTRY_PUBLIC_KEY@sentry.example/1";
					item.SendDefaultPii = true;
					item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
					item.MaxBreadcrumbs = 200;
					item.Environment = release;
					item.Release = version;
					item.MinimumBreadcrumbLevel = LogEventLevel.Information;
					// Information entries only become breadcrumbs (at most 200 kept); Warning and
					// above are sent as events.
					item.MinimumEventLevel = LogEventLevel.Warning;
					item.DefaultTags.Add("Token", config.Token);
					AddIikoTags(item);
				})
				.WriteTo.IikoSink()
				.CreateLogger();
		}

		private static void AddIikoTags(SentrySerilogOptions item)
		{
			var terminal = PluginContext.Operations.GetHostTerminal();
			item.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
			item.DefaultTags.Add("TerminalName", terminal?.Name);
			var terminalsGroup = PluginContext.Operations.GetHostTerminalsGroup();
			item.DefaultTags.Add("TerminalsGroupId", terminalsGroup?.Id.ToString());
			item.DefaultTags.Add("TerminalsGroupName", terminalsGroup?.Name);
			var restaurant = PluginContext.Operations.GetHostRestaurant();
			item.DefaultTags.Add("RestaurantName", restaurant?.Name);
			item.DefaultTags.Add("DepartmentCode", restaurant?.DepartmentCode);
			item.DefaultTags.Add("CompanyName", restaurant?.CompanyName);
			item.DefaultTags.Add("DepartmentId", restaurant?.DepartmentId.ToString());
		}


		public void Dispose()
		{
			try
			{
				Main.Stop();
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			// Drains until empty; one failing Dispose is logged and the rest still run.
			while (subscriptions.Any())
			{
				var subscription = subscriptions.Pop();
				try
				{
					subscription.Dispose();
				}
				catch (Exception e)
				{
					PluginContext.Log.Error(e.Message, e);
				}
			}

			try
			{
				ViewSession.Shutdown();
			}
			catch (Exception e)
			{
				PluginContext.Log.Error(e.Message, e);
			}

			// Останавливаем запись логов и сбрасываем их в хранилище
			Log.CloseAndFlush();

			// Written to the host log, since Serilog was closed just above.
			PluginContext.Log.Info("Plugin stopped.");
		}
	}
}
