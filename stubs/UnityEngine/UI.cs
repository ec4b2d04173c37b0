// Stand-in for the Unity engine: UI texts and buttons, and scene loading, written from how the
// game's scripts and the console host call them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string value;

        // A changed text is printed with its place in the hierarchy.
        public string text
        {
            get => value;
            set { this.value = value; Console.WriteLine(transform.path + ": " + value); }
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ForEach(call => call());
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        // Scene files are not here: the host lays out each scene as it loads.
        public static Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // Ends every object not kept with DontDestroyOnLoad, then lays out the named scene.
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("Scene loaded: " + sceneName);
            foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList()) root.Kill();
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
        }
    }
}
