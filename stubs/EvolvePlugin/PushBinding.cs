// Stand-in for Evolve.Plugin.PushBinding, the native push notification plug-in. No push service is
// here, so there is no device token; local pushes are kept in a list with their tags.
using System;
using System.Collections.Generic;

namespace Evolve.Plugin {
	public static class PushBinding {
		public static bool Initialized { get; private set; }
		public static int BadgeClears { get; private set; }
		public static readonly List<(DateTime time, string text, string tag)> LocalPushes = new List<(DateTime time, string text, string tag)>();

		public static void Init() {
			Initialized = true;
		}

		public static string GetDeviceToken() {
			return string.Empty;
		}

		public static void SetLocalPush(DateTime time, string text, string tag) {
			LocalPushes.Add((time, text, tag));
		}

		public static void DeleteLocalPushByTag(string tag) {
			LocalPushes.RemoveAll(p => p.tag == tag);
		}

		public static void CleanIconBagge() {
			BadgeClears++;
		}
	}
}
