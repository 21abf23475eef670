// Stand-in for Unity scene management (not the real library): loads the scenes that the host registered.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Additive }

	public static class SceneManager
	{
		internal static int loadedScene;

		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) {
			return Engine.RequestAdditive(sceneBuildIndex);
		}
	}
}
