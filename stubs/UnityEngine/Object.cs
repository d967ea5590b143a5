// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and coroutines): a plain replacement that runs the game's scripts the
// way the engine calls them, driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Clone(original, position);
        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);

        internal Object CloneRaw() { var copy = (Object)MemberwiseClone(); copy.Cloned(); return copy; }
        // Engine parts with state of their own give each clone a fresh copy of it.
        protected internal virtual void Cloned() { }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, activeSelfValue = true;

        public GameObject(string name = "New Game Object") : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) Host.objects.Add(this);
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was && !activeInHierarchy) Host.Deactivate(this);
            else if (!was && activeInHierarchy) Host.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Host.Activate(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                received |= Host.Send(mb, methodName);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal double until;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        protected internal override void Cloned() => awoken = started = false;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Host.FindMethod(GetType(), methodName);
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            return Host.StartRoutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName) => Host.routines.RemoveAll(r => r.owner == (object)this && r.methodName == methodName);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
            }
        }

        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        // The local position is kept, so the child sits at that offset from its new parent.
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (newParent != null && newParent.gameObject.isAsset) Host.MakeAsset(gameObject);
            if (was && !gameObject.activeInHierarchy) Host.Deactivate(gameObject);
            else if (!was && gameObject.activeInHierarchy) Host.Activate(gameObject);
        }

        internal void Reparent(Transform p) => parent = p;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }
}
