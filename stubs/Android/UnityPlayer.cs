// Stand-in for the Java class com.unity3d.player.UnityPlayer, reached through AndroidJavaClass:
// only its current activity, which the plug-ins are handed.
namespace com.unity3d.player {
	public class UnityPlayer {
		public static readonly object currentActivity = new object();
	}
}
