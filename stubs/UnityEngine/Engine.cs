// The host side of the Unity stand-in: what the player calls to do the engine's part. It runs
// frames, takes a touch, hands on scene loads, answers prefabs and quits.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Answers Resources.Load for prefabs, which the game's resources folder would hold.
        /// </summary>
        public static Func<string, GameObject> prefabs;

        /// <summary>
        /// A touch anywhere on the screen during the frames run while it is set.
        /// </summary>
        public static bool tap;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static string requestedScene;

        /// <summary>
        /// Takes an object out of the scene, as a prefab that Instantiate copies.
        /// </summary>
        public static GameObject asset(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        /// <summary>
        /// The scene's objects, depth first.
        /// </summary>
        public static IEnumerable<GameObject> objects()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i].transform);
            }
            while (stack.Count > 0)
            {
                var transform = stack.Pop();
                yield return transform.gameObject;
                for (int i = transform.childCount - 1; i >= 0; i--)
                {
                    stack.Push(transform.GetChild(i));
                }
            }
        }

        /// <summary>
        /// One frame: each live, active MonoBehaviour gets Start once before its first Update,
        /// then the tweens move on, and last the screenshots asked for are written.
        /// </summary>
        public static void frame(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            var behaviours = new List<MonoBehaviour>();
            foreach (var go in objects())
            {
                behaviours.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
            }
            foreach (var behaviour in behaviours)
            {
                if (!isLive(behaviour.gameObject) || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    call(behaviour, "Start");
                }
                call(behaviour, "Update");
            }
            DOTween.update(Time.deltaTime);
            ScreenCapture.endOfFrame();
        }

        static bool isLive(GameObject go)
        {
            var top = go.transform;
            while (top.parent != null)
            {
                top = top.parent;
            }
            return roots.Contains(top.gameObject);
        }

        static void call(MonoBehaviour behaviour, string name)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// The scene that SceneManager.LoadScene asked for, or null. The old scene's objects and
        /// tweens go.
        /// </summary>
        public static string takeSceneRequest()
        {
            var sceneName = requestedScene;
            if (sceneName != null)
            {
                requestedScene = null;
                clear();
            }
            return sceneName;
        }

        /// <summary>
        /// Saves PlayerPrefs and ends the scene, as Unity does when the program quits.
        /// </summary>
        public static void quit()
        {
            PlayerPrefs.Save();
            PlayerPrefs.forget();
            Time.timeScale = 1f;
            requestedScene = null;
            clear();
        }

        static void clear()
        {
            DOTween.kill();
            foreach (var root in roots.ToArray())
            {
                Object.Destroy(root);
            }
        }
    }
}
