// Stand-in for the game maker's SDK (intro movie, news overlay, settings, parental gate, device info): keeps what is set, shows and plays nothing.
using System.Collections;
using System.Collections.Generic;

public static class ParentalLock
{
	public static bool visible;
}

namespace TelvelixGrowTool
{
	public static class Facade
	{
		public static string androidBoard = "generic";

		public static void OnApplicationStart() { }
		public static void PlayIntroMovie(string clip) { }
		public static void ShowGUI(bool a, bool b) { }
		public static void HideGUI(bool a) { }
		public static Hashtable DeviceInfo() { return new Hashtable { { "AndroidBoard", androidBoard } }; }
	}

	public static class AndroidSettings
	{
		public static readonly Dictionary<string, ToggleSetting> settings = new Dictionary<string, ToggleSetting>();

		public static void RegisterSetting(ToggleSetting s) { settings[s.key] = s; }

		public class ToggleSetting
		{
			public string key;
			public ToggleSetting(string key, bool defaultValue) { this.key = key; }
		}
	}

	public static class Parents { public const string ParentsPrefsKey = "parents_enabled"; }

	public static class Promo { public const string PromoPrefsKey = "promo_enabled"; }
}
