// Stand-in for Unity's modules beside the core: UnityEngine.UI (Text, Image), TextMeshPro
// (TMPro.TMP_Text), the navigation agent (UnityEngine.AI) and scene loading
// (UnityEngine.SceneManagement). Plain, written from the scripts' calls; not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at speed, in the fixed step.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public Vector3 velocity { get; private set; }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        internal void Walk(float dt)
        {
            if (!hasPath || !enabled) return;
            Vector3 from = transform.position;
            transform.position = Vector3.MoveTowards(from, destination, speed * dt);
            velocity = (transform.position - from) / dt;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The host builds the scene of that name here; building nothing means the scene
        /// is not in the build.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Destroys the open scene's objects, with their OnDestroy, and opens the named one.</summary>
        public static void LoadScene(string sceneName)
        {
            var old = new List<GameObject>(Engine.objects);
            Engine.objects.Clear();
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
            if (Engine.objects.Count == 0)
            {
                Engine.objects.AddRange(old);
                Console.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            var built = new List<GameObject>(Engine.objects);
            Engine.objects.Clear();
            Engine.objects.AddRange(old);
            Engine.DestroyScene(old);
            Engine.objects.AddRange(built);
        }
    }
}
