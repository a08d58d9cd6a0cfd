/*
 * Redirects standard output, which the stub host uses as its log, then loads and unloads
 * EntryPoint and checks the captured text.
 */
using System;
using System.IO;
using Plugin;
using Serilog;
using Xunit;

namespace Tests
{
	public class EntryPointTests
	{
		private readonly StringWriter hostLog = new StringWriter();

		public EntryPointTests() => Console.SetOut(hostLog);

		[Fact]
		public void LoadLogAndUnload()
		{
			var plugin = new EntryPoint();
			Log.Warning("Stock is {Count}", 3);
			Log.Error(new InvalidOperationException("broken"), "Order failed");
			plugin.Dispose();

			// Expected order: the start line, both events through the host sink, then the stopping
			// line before the entry point's closing line.
			Assert.Equal("INFO  BeInTouch plugin started.\nWARN  Stock is 3\nERROR Order failed System.InvalidOperationException: broken\n"
				+ "INFO  BeInTouch plugin stopping.\nINFO  Plugin stopped.\n", hostLog.ToString());
		}

		[Fact]
		public void LoadFailureGoesToHostLogAndIsRethrown()
		{
			var settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BeInTouch.dev.xml");
			// Moving the dev settings aside makes loading throw; finally restores the file so
			// other tests still find it.
			File.Move(settings, settings + ".moved");
			try
			{
				Assert.Throws<FileNotFoundException>(() => new EntryPoint());
			}
			finally
			{
				File.Move(settings + ".moved", settings);
			}
			Assert.Matches("(?s)^ERROR Could not find file.*Plugin stopped", hostLog.ToString());
		}
	}
}
