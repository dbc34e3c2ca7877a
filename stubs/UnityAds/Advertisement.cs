// Stand-in for the Unity Ads service: always ready; showing an ad writes it to the engine log.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady(string zone = null)
		{
			return true;
		}

		public static void Show(string zone = null)
		{
			Engine.Log("ad: " + (zone ?? "defaultZone"));
		}
	}
}
