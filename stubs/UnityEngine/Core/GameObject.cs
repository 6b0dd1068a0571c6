// Stand-in for the Unity engine (UnityEngine): GameObject, Component and Behaviour with their hierarchy and active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true, dontDestroy;
        [NonSerialized] Transform tr;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, where setting a tag that is
        /// not defined in the Tag Manager raises an error.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            // Every object gets a RectTransform as its transform in this stub, unlike Unity, which
            // gives a plain Transform to objects that are not UI objects.
            tr = (Transform)AddRaw(typeof(RectTransform));
            EngineLoop.Register(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && !destroyed && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) RefreshActive();
        }

        internal void RefreshActive()
        {
            foreach (var c in components.ToArray()) if (c is MonoBehaviour b) b.Refresh();
            foreach (var t in tr.children.ToArray()) if (t.go.activeSelfFlag) t.go.RefreshActive();
        }

        internal Component AddRaw(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) { if (tr != null) return tr; }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null && !t.IsAbstract) AddComponent(t);
            if ((type == typeof(Transform) || type == typeof(RectTransform))) return tr;
            var c = AddRaw(type);
            Cloner.FillDefaults(c);
            if (c is MonoBehaviour b) { EngineLoop.behaviours.Add(b); b.Refresh(); }
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => tr.InChildren(typeof(T), includeInactive).Cast<T>().FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => tr.InChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => tr.InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public T GetComponentInParent<T>() => tr.InParents(typeof(T), false).Cast<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => tr.InParents(typeof(T), includeInactive).Cast<T>().ToArray();
        /// <summary>
        /// An undefined tag simply compares unequal here, unlike Unity, which logs an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;
        public static GameObject Find(string name)
        {
            if (name.Contains('/')) return EngineLoop.AllObjects.Where(g => g.activeInHierarchy && g.transform.parent == null)
                .Select(g => name.StartsWith(g.name + "/") ? g.transform.Find(name.Substring(g.name.Length + 1)) : null).FirstOrDefault(t => t != null)?.gameObject;
            return EngineLoop.AllObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.AllObjects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.AllObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }


    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => transform.InChildren(type, includeInactive).ToArray();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => transform.InParents(type, false).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
        public bool CompareTag(string t) => go.tag == t;
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour b) b.Refresh(); }
        }
        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }
}
