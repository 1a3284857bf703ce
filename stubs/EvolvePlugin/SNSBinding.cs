// Stand-in for Evolve.Plugin.SNSBinding, the native share plug-in. The image path is where the
// screen capture writes it; a post (the share chooser) is kept as the last share.
using UnityEngine;

namespace Evolve.Plugin {
	public static class SNSBinding {
		public static (string text, string url, string imagePath)? LastShare { get; private set; }

		public static string GetImagePath(string name) {
			return Application.persistentDataPath + "/" + name;
		}

		public static void PostSnsChooser(string text, string url, string imagePath) {
			LastShare = (text, url, imagePath);
		}
	}
}
