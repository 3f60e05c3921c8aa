// Stand-in for the Soomla Profile plug-in (Soomla.Profile): it only prints what would be shared;
// nothing here reaches a social network.
using UnityEngine;

namespace Soomla.Profile
{
	public class Provider
	{
		public static readonly Provider FACEBOOK = new Provider("facebook");

		private readonly string name;

		private Provider(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class SoomlaProfile
	{
		public static void Initialize()
		{
			Debug.Log("[SoomlaProfile] Profile initialised");
		}

		public static void UpdateStatus(Provider provider, string status)
		{
			Debug.Log("[SoomlaProfile] Would share status to " + provider + ": " + status);
		}
	}
}
