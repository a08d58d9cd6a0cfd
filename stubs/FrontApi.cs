// Stand-in for Resto.Front.Api, which ships only with iikoFront, and for the iikoFront host, whose log is
// standard output: Main loads the plugin and unloads it when input ends.
using System;
using System.Linq;
using System.Reflection;

namespace Resto.Front.Api
{
	public interface IFrontPlugin : IDisposable
	{
	}

	public static class PluginContext
	{
		/// <summary>
		/// Log and Operations are one object in this stub, so host names and log output share
		/// state; in iikoFront they are separate services.
		/// </summary>
		public static readonly Host Log = new Host(), Operations = Log;
	}

	public sealed class Host
	{
		private readonly HostObject terminal = new HostObject(), terminalsGroup = new HostObject(), restaurant = new HostObject();

		public static void Main(string[] args)
		{
			var host = PluginContext.Operations;
			host.terminal.Name = args[1];
			host.terminalsGroup.Name = args[2];
			host.restaurant.Name = args[3];
			host.restaurant.DepartmentCode = args[4];
			host.restaurant.CompanyName = args[5];
			var plugins = Assembly.LoadFrom(args[0]).GetTypes()
				.Where(type => typeof(IFrontPlugin).IsAssignableFrom(type))
				.Select(type => (IFrontPlugin)Activator.CreateInstance(type))
				.ToList();
			Console.In.ReadToEnd();
			plugins.ForEach(plugin => plugin.Dispose());
		}

		public void Info(string message) => Console.WriteLine("INFO  " + message);

		public void Warn(string message) => Console.WriteLine("WARN  " + message);

		public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + " " + exception);

		public HostObject GetHostTerminal() => terminal;

		public HostObject GetHostTerminalsGroup() => terminalsGroup;

		public HostObject GetHostRestaurant() => restaurant;
	}

	public sealed class HostObject
	{
		public Guid Id = Guid.NewGuid(), DepartmentId = Guid.NewGuid();
		public string Name, DepartmentCode, CompanyName;
	}
}

namespace Resto.Front.Api.Attributes
{
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
		}
	}
}
