// Stand-in for the Unity engine: UnityEngine.SceneManagement, the one scene EngineHost.LoadScene builds.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return "Main"; } }

        public int rootCount { get { return GetRootGameObjects().Length; } }

        // Active and inactive roots, prefabs left out.
        public GameObject[] GetRootGameObjects()
        {
            return EngineHost.objects.Where(go => go.transform.parent == null && go.inScene).ToArray();
        }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}
