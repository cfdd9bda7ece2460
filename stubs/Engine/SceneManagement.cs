// Stand-in for the Unity engine's scene management so the game's scripts can run without it.
// Scenes are builders the host registers with Engine.RegisterScene; a load asked for during a
// frame happens at the end of that frame (build, then Awake).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null && Engine.scenesAsked.Contains(name); }
    }

    public static class SceneManager
    {
        // Single is treated as Additive: the game only loads scenes additively.
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Engine.scenesAsked.Add(Engine.scenes[sceneBuildIndex].Key);
            Engine.pendingLoads.Add(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, System.Action>> scene in Engine.scenes)
            {
                if (scene.Value.Key == sceneName)
                {
                    LoadScene(scene.Key, mode);
                    return new AsyncOperation();
                }
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return null;
        }

        public static Scene GetSceneByName(string name)
        {
            Scene scene = new Scene();
            scene.name = name;
            return scene;
        }
    }
}
