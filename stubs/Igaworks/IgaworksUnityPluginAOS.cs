// Stand-in for the IGAWorks (Adbrix) analytics plug-in for Android. No analytics service is here:
// the plug-in keeps whether it was started and whether a session is open.
namespace IgaworksUnityAOS {
	public static class IgaworksUnityPluginAOS {
		public static bool PluginInitialized { get; private set; }

		public static void InitPlugin() {
			PluginInitialized = true;
		}

		public static class Common {
			public static bool ApplicationStarted { get; private set; }
			public static bool InSession { get; private set; }

			// Starting the application opens its first session.
			public static void startApplication() {
				ApplicationStarted = true;
				InSession = true;
			}

			public static void startSession() {
				InSession = true;
			}

			public static void endSession() {
				InSession = false;
			}
		}
	}
}
