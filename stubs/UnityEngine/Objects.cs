// Stand-in for the Unity engine's object model (UnityEngine): game objects, their components and
// the transform tree, Instantiate and Destroy. Written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies the original's whole tree with its components' field values; references that
        /// lie inside the tree point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            var copy = cloneTree(source, copies);
            copy.name = source.name + "(Clone)";
            // Only the position is applied and the rotation argument is ignored, unlike Unity,
            // which also sets the rotation.
            copy.transform.position = position;
            foreach (var pair in copies)
            {
                if (pair.Key is Component)
                {
                    copyFields(pair.Key, pair.Value, copies);
                }
            }
            return (T)copies[original];
        }

        static GameObject cloneTree(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name);
            copies[source] = copy;
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (var component in source.components)
            {
                copies[component] = copy.add((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in source.transform)
            {
                cloneTree(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Like Unity's serialisation: the script's plain values and object references are copied,
        // other members keep what the new component's initialisers gave them.
        static void copyFields(Object source, Object copy, Dictionary<Object, Object> copies)
        {
            for (var type = source.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                // Private fields are copied even without SerializeField, unlike Unity's
                // Instantiate, which leaves those at their initial values.
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var field in type.GetFields(flags))
                {
                    // Unity also copies lists and serializable classes, but here a field of any
                    // such type is skipped and keeps the new component's value.
                    if (!(field.FieldType.IsValueType || field.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(field.FieldType)))
                    {
                        continue;
                    }
                    var value = field.GetValue(source);
                    if (value is Object reference && copies.TryGetValue(reference, out var inside))
                    {
                        value = inside;
                    }
                    field.SetValue(copy, value);
                }
            }
        }

        /// <summary>
        /// Takes the object out of its parent, and so out of the scene and the frame loop.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            // Takes effect at once, whereas Unity defers the destruction until after the current
            // frame's update loop.
            obj.destroyed = true;
            obj.transform.SetParent(null, true);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag is set, whereas Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)add(new T());
        }

        internal Component add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// A node of the scene tree. position is the parent's position plus localPosition.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Only adds the parent's position, whereas Unity's world position also applies the
            // parent's rotation and scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.destroyed)
            {
                Engine.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string childName)
        {
            // Matches only a direct child's name, whereas Unity's Find also accepts a path such as
            // "a/b".
            return children.Find(child => child.gameObject.name == childName);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }
}
