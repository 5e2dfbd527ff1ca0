// Part of the plain stand-in for the Unity engine: loading the build scenes the host registered.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Load(s => s.index == sceneBuildIndex, "index " + sceneBuildIndex);
		public static void LoadScene(string sceneName) => Load(s => s.name == sceneName, "'" + sceneName + "'");
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Load(s => s.index == sceneBuildIndex, "index " + sceneBuildIndex);

		/// <summary>The scene replaces the current one at the start of the next frame.</summary>
		static AsyncOperation Load(System.Func<(int index, string name, System.Action build), bool> match, string what)
		{
			var op = new AsyncOperation();
			if (!Engine.scenes.Any(match))
			{
				Debug.LogError("Scene " + what + " couldn't be loaded because it has not been added to the build settings");
				return op;
			}
			var s = Engine.scenes.First(match);
			Engine.pendingScene = (s.index, s.name, s.build, op);
			return op;
		}
	}
}
