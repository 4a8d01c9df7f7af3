// Stand-in for Unity's SceneManager, written for this project so the game's scripts run without
// the engine. It is not Unity's code. A scene is whatever the builder registered under its name
// makes; Engine.Frame activates a load.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();

        public static void Register(string name, System.Action build)
        {
            builders[name] = build;
        }

        // Progress rises to 0.9 over a few frames and waits there while allowSceneActivation is
        // false; then, at the end of a frame, the current scene is destroyed and this one built.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            operation.sceneName = sceneName;
            operation.build = builders[sceneName];
            Engine.AddSceneLoad(operation);
            return operation;
        }
    }
}
