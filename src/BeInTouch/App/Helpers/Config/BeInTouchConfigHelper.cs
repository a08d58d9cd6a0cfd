/*
 * Deserializes the plugin settings from BeInTouch.{release}.xml in the assembly's folder, so the
 * release "dev" reads BeInTouch.dev.xml.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Plugin.BeInTouch.App.Helpers.Config
{
	public sealed class BeInTouchConfig
	{
		public string Token { get; set; }
	}

	public sealed class BeInTouchConfigHelper
	{
		public BeInTouchConfig Load(string release)
		{
			var folder = Path.GetDirectoryName(new Uri(typeof(BeInTouchConfig).Assembly.CodeBase).LocalPath);
			// A missing file throws FileNotFoundException out of Load, as nothing here catches it.
			using (var stream = File.OpenRead(Path.Combine(folder, $"BeInTouch.{release}.xml")))
			{
				return (BeInTouchConfig)new XmlSerializer(typeof(BeInTouchConfig)).Deserialize(stream);
			}
		}
	}
}
