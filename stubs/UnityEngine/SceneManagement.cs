// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): one active scene whose roots the
// host builds through EngineHost.SceneBuilder.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
        public bool isLoaded => name == Engine.activeScene;
        public bool IsValid() => !string.IsNullOrEmpty(name);
        public GameObject[] GetRootGameObjects() => isLoaded ? Engine.Roots(false) : new GameObject[0];
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => (name ?? "").GetHashCode();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        // Destroys the roots not kept by DontDestroyOnLoad, then has the host build the scene's roots.
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.LoadScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
