// Stand-in for the Unity engine: scene objects and components, written from how src/ and the start call them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene; a missing object counts as false.
    /// </summary>
    public class Object
    {
        public static implicit operator bool(Object o)
        {
            return o != null;
        }
    }

    /// <summary>
    /// A named object of the loaded scene that holds components and has a place in the hierarchy.
    /// </summary>
    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        private bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Active when it and all its parents are.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Its own components, then those of its active descendants, in hierarchy order.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found) where T : Component
        {
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children) {
                if (child.gameObject.activeSelf) {
                    child.gameObject.Collect(found);
                }
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    /// <summary>
    /// A part of a game object.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    /// <summary>
    /// A script; the engine calls its Start, FixedUpdate, Update and OnDisable by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    /// <summary>
    /// Position and parent of a game object.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    /// <summary>
    /// Text drawn in the scene; the start writes it to the terminal.
    /// </summary>
    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color;
    }

    /// <summary>
    /// A sound source; it plays nothing.
    /// </summary>
    public class AudioSource : Component
    {
        public float volume;

        public void Play()
        {
        }
    }

    /// <summary>
    /// A light; nothing is lit.
    /// </summary>
    public class Light : Component
    {
        public float intensity;
    }

    /// <summary>
    /// Draws a material; nothing is drawn.
    /// </summary>
    public class MeshRenderer : Component
    {
        public Material material;
    }

    /// <summary>
    /// A blank placeholder for a picture.
    /// </summary>
    public class Material : Object
    {
    }

    /// <summary>
    /// Text loaded as a resource.
    /// </summary>
    public class TextAsset : Object
    {
        public readonly string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }
}
