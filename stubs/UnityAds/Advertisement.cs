// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): the scripts only import the namespace;
// no ad is ever shown.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
	}
}
