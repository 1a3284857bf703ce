// Stand-in for the Firebase SDK for Unity (FirebaseApp's dependency check and Analytics). Nothing
// is missing on this host, so the dependencies are available; Analytics keeps what it was told.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase {
	public enum DependencyStatus {
		Available,
		UnavailableInvalid
	}

	public class FirebaseApp {
		public static DependencyStatus CheckDependencies() {
			return DependencyStatus.Available;
		}

		public static Task FixDependenciesAsync() {
			return Task.CompletedTask;
		}
	}
}

namespace Firebase.Analytics {
	public static class FirebaseAnalytics {
		public const string UserPropertySignUpMethod = "sign_up_method";

		public static bool AnalyticsCollectionEnabled { get; private set; }
		public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

		public static void SetAnalyticsCollectionEnabled(bool enabled) {
			AnalyticsCollectionEnabled = enabled;
		}

		public static void SetUserProperty(string name, string property) {
			UserProperties[name] = property;
		}
	}
}
