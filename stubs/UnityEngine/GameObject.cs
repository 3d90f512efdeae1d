// Plain stand-in for the Unity engine: GameObject (components, activity, hierarchy lookup).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject. It owns a component list whose first entry is its Transform,
    /// and it derives activity from its own flag and its parents. It registers with EngineLoop when
    /// created and walks the Transform tree for child and parent lookups, messages and tag
    /// searches.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        internal bool registered;
        internal Scene sceneOf;
        private string goName;

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset, bool rect = false)
        {
            goName = name ?? "";
            isAsset = asset;
            transformComponent = rect ? new RectTransform() : new Transform();
            transformComponent.go = this;
            components.Add(transformComponent);
            sceneOf = SceneManager.SceneOfNewObjects;
            if (!asset) EngineLoop.RegisterGameObject(this);
        }

        internal override string GetObjectName() { return goName; }
        internal override void SetObjectName(string value) { goName = value ?? ""; }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public Scene scene { get { return sceneOf; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || isAsset || !activeSelfFlag) return false;
                Transform p = transformComponent.parentTransform;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            var before = EngineLoop.SnapshotActivity(this);
            activeSelfFlag = value;
            EngineLoop.ApplyActivityChange(before);
        }

        /// <summary>
        /// Only this object changes here, whereas Unity's deprecated method also sets the state of
        /// every child.
        /// </summary>
        public void SetActiveRecursively(bool state) { SetActive(state); }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transformComponent;
            if (componentType == typeof(RectTransform))
            {
                if (transformComponent is RectTransform) return transformComponent;
                RectTransform rt = new RectTransform();
                rt.go = this;
                rt.CopyFrom(transformComponent);
                int idx = components.IndexOf(transformComponent);
                components[idx] = rt;
                transformComponent = rt;
                return rt;
            }
            if (componentType == null || componentType.IsAbstract || componentType.IsInterface || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add component of type " + componentType + " to " + name);
                return null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)attr;
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            }
            EngineLoop.ComponentAdded(c);
            return c;
        }

        internal void AddClonedComponent(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        private static bool Matches(Component c, Type type)
        {
            return !IsNull(c) && type.IsInstanceOfType(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (Matches(c, type)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!IsNull(c) && c.GetType().Name == type) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> res = new List<Component>();
            foreach (Component c in components) if (Matches(c, type)) res.Add(c);
            return res.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> res = new List<T>();
            foreach (Component c in components) if (Matches(c, typeof(T))) res.Add((T)(object)c);
            return res.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset) return null;
            Component own = GetComponent(type);
            if (own != null) return own;
            foreach (Transform child in transformComponent.children.ToArray())
            {
                GameObject cg = child.gameObject;
                if (!includeInactive && !cg.activeSelfFlag) continue;
                Component found = cg.GetComponentInChildren(type, includeInactive);
                if (found != null) return found;
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> res = new List<Component>();
            CollectInChildren(type, includeInactive, res, true);
            return res.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> res, bool isRoot)
        {
            if (!includeInactive && !(isRoot ? (activeInHierarchy || isAsset) : activeSelfFlag)) return;
            foreach (Component c in components) if (Matches(c, type)) res.Add(c);
            foreach (Transform child in transformComponent.children.ToArray())
                child.gameObject.CollectInChildren(type, includeInactive, res, false);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            Component[] arr = GetComponentsInChildren(typeof(T), includeInactive);
            T[] res = new T[arr.Length];
            for (int i = 0; i < arr.Length; i++) res[i] = (T)(object)arr[i];
            return res;
        }

        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T), false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> res = new List<T>();
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset) continue;
                res.AddRange(t.gameObject.GetComponents<T>());
            }
            return res.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>
        /// The options argument is ignored here, so a missing receiver gives no error, unlike Unity
        /// with RequireReceiver, which logs one.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !IsNull(mb)) EngineLoop.InvokeMessage(mb, methodName, value);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, parameter, options);
            foreach (Transform child in transformComponent.children.ToArray())
                child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
                t.gameObject.SendMessage(methodName, value, options);
        }

        // ---- static lookup ----
        public static GameObject Find(string name) { return EngineLoop.FindGameObject(name); }

        /// <summary>
        /// A tag that is not defined just gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in EngineLoop.AllGameObjects())
                if (g.activeInHierarchy && g.tag == tag) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> res = new List<GameObject>();
            foreach (GameObject g in EngineLoop.AllGameObjects())
                if (g.activeInHierarchy && g.tag == tag) res.Add(g);
            return res.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject g = new GameObject(type.ToString());
            // Only a MeshRenderer is added here, whereas Unity also adds a MeshFilter holding the
            // primitive's mesh and a collider.
            g.AddComponent<MeshRenderer>();
            return g;
        }
    }
}
