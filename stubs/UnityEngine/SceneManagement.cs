// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders registered with Engine.RegisterScene, loaded at once.
namespace UnityEngine {
	public class AsyncOperation {
		public float progress => 1;
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {
		// Runs the scene's builder now; Single first unloads every loaded scene (persistent objects stay).
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => World.LoadScene(sceneName, mode);

		// Unloads at once, not at the end of the frame: the scene's objects are gone when this returns.
		public static AsyncOperation UnloadSceneAsync(string sceneName) {
			World.UnloadScene(sceneName);
			return new AsyncOperation();
		}
	}
}
