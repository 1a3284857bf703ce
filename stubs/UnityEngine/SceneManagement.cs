// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: a scene path is the Resources path
// of that screen's view. LoadSceneAsync's progress stops at 0.9 while allowSceneActivation is
// false; once it is true, the next frame destroys every root object not kept by DontDestroyOnLoad
// and instantiates the view as the new scene.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			op.scenePath = sceneName;
			Runtime.sceneLoads.Add(op);
			return op;
		}
	}
}
