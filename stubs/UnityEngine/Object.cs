// Stand-in for the engine (Unity): the object model. Game objects with a tag, an active flag and
// components; Instantiate clones a prefab with its components and their field values; Destroy takes
// effect at the end of the frame. Not the engine; only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            GameObject source = original.gameObject;
            GameObject clone = new GameObject(source.name + "(Clone)", false) { tag = source.tag, activeSelf = source.activeSelf };
            foreach (Component c in source.components)
            {
                Component copy = c.CloneFor(clone);
                if (copy is Transform t) { clone.components[0] = t; clone.transform = t; }
                else clone.components.Add(copy);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.AddToScene(clone);
            return (T)clone.components.First(c => c.GetType() == original.GetType());
        }

        /// <summary>Marks the object or component; it goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Unlike in Unity, nothing removed this way gets OnDestroy at frame end; only a scene
            // load sends it.
            if (obj != null) Engine.pendingDestroy.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool activeSelf = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Engine.AddToScene(this);
        }

        public bool active { get => activeSelf; set => SetActive(value); }
        internal List<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>().ToList();
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            bool wasActive = activeSelf;
            activeSelf = value;
            if (value && !wasActive) Engine.Awaken(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault(c => !((Component)(object)c).removed);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Awaken(this);
            return c;
        }

        /// <summary>Calls the named method on every behaviour of this object.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            // The options are ignored and no argument is passed: with RequireReceiver, Unity logs
            // an error when no behaviour has the method, but here nothing happens.
            foreach (MonoBehaviour b in behaviours) Engine.Send(b, methodName);
        }

        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.activeSelf && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(g => g.activeSelf && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.activeSelf && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool removed;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.tag == t;

        /// <summary>A copy with the same field values, for a clone of its object.</summary>
        internal virtual Component CloneFor(GameObject owner)
        {
            // MemberwiseClone copies every field, and a field pointing at a component of the
            // source object still points there; Unity copies serialized fields and remaps such
            // references to the clone's components.
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>
        /// Unity turns these axes by the full angle; here only an angle near 90 or 270 degrees
        /// turns them, always as 90 does, so 270 gives axes opposite to Unity's.
        /// </summary>
        public Vector3 up => rotation.SwapsXY ? new Vector3(-1, 0, 0) : new Vector3(0, 1, 0);
        public Vector3 right => rotation.SwapsXY ? new Vector3(0, 1, 0) : new Vector3(1, 0, 0);
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }

    public class AudioClip : Object { }

    /// <summary>Silent: playing only counts.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public int plays;
        public void Play() { plays++; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A running routine; another routine may yield it to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal object waitingOn;
        internal double resumeAt;
        internal long yieldedFrame;
        internal bool done;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour b = (MonoBehaviour)base.CloneFor(owner);
            b.awoken = b.started = false;
            b.coroutines = new List<Coroutine>();
            return b;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null);
            return Engine.StartRoutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.Where(c => c.name == methodName)) c.done = true;
        }
    }
}
