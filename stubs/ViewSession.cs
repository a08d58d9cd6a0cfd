// Stand-in for Awesome.Iiko.ViewSession, an unpublished library whose views are WPF windows inside iikoFront.
namespace Awesome.Iiko.ViewSession
{
	public static class ViewSession
	{
		public static void Initialize()
		{
		}

		public static void Shutdown()
		{
		}
	}
}
