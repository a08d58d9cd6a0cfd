/*
 * Writes start and stop lines to the static Serilog logger, reaching whatever sinks were
 * configured beforehand.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.BeInTouch
{
	public static class Main
	{
		public static void Run(Stack<IDisposable> subscriptions)
		{
			Log.Information("BeInTouch plugin started.");
		}

		public static void Stop()
		{
			Log.Information("BeInTouch plugin stopping.");
		}
	}
}
