// Plain stand-in for the Unity engine: what Object.Instantiate does (copies a GameObject hierarchy with its
// components; serialized fields are copied, references to the original's own objects re-pointed to the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo != null)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
                List<MonoBehaviour> newBehaviours = new List<MonoBehaviour>();
                GameObject root = BuildTree(srcGo, map);
                CopyComponents(srcGo, map, newBehaviours);
                root.name = srcGo.name + "(Clone)";
                Transform rt = root.transform;
                if (parent != null)
                {
                    rt.parentTransform = parent;
                    parent.children.Add(rt);
                    if (worldPositionStays && !position.HasValue)
                    {
                        rt.position = srcGo.transform.position;
                        rt.rotation = srcGo.transform.rotation;
                    }
                }
                if (position.HasValue) rt.position = position.Value;
                if (rotation.HasValue) rt.rotation = rotation.Value;
                EngineLoop.ActivateNew(root, newBehaviours);
                return srcComp != null ? map[srcComp] : root;
            }
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                EngineLoop.ScriptableObjectCreated((ScriptableObject)copy);
                return copy;
            }
            copy = (Object)original.CloneRaw();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject BuildTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false, src.transform is RectTransform);
            g.activeSelfFlag = src.activeSelfFlag;
            g.tag = src.tag;
            g.layer = src.layer;
            g.transform.CopyPlacement(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Transform child in src.transform.children)
            {
                if (Object.IsNull(child)) continue;
                GameObject cg = BuildTree(child.gameObject, map);
                cg.transform.parentTransform = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        private static void CopyComponents(GameObject src, Dictionary<Object, Object> map, List<MonoBehaviour> newBehaviours)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            CreateComponents(src, map, pairs, newBehaviours);
            foreach (var kv in pairs) CopyFields(kv.Key, kv.Value, map);
        }

        private static void CreateComponents(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs, List<MonoBehaviour> newBehaviours)
        {
            GameObject dst = (GameObject)map[src];
            foreach (Component c in src.components)
            {
                if (Object.IsNull(c) || c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                dst.AddClonedComponent(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
                if (nc is MonoBehaviour mb) newBehaviours.Add(mb);
            }
            foreach (Transform child in src.transform.children)
                if (!Object.IsNull(child)) CreateComponents(child.gameObject, map, pairs, newBehaviours);
        }

        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        private static List<FieldInfo> CopyableFields(Type type)
        {
            lock (fieldCache)
            {
                List<FieldInfo> list;
                if (fieldCache.TryGetValue(type, out list)) return list;
                list = new List<FieldInfo>();
                Assembly engine = typeof(Object).Assembly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                     && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    bool stubType = t.Assembly == engine;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized) continue;
                        if (!stubType)
                        {
                            if (f.IsInitOnly) continue;
                            bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeReference), true);
                            if (!serialized) continue;
                            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        }
                        list.Add(f);
                    }
                }
                fieldCache[type] = list;
                return list;
            }
        }

        private static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopyableFields(src.GetType()))
            {
                object v = f.GetValue(src);
                f.SetValue(dst, CopyValue(v, map));
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o)
            {
                Object mapped;
                if (map != null && map.TryGetValue(o, out mapped)) return mapped;
                return o;
            }
            if (v is UnityEventBase)
            {
                // A fresh, empty event is made here, so listeners set up in the inspector are lost
                // on the copy; Unity serializes a UnityEvent's persistent listeners and the clone
                // keeps them.
                try { return Activator.CreateInstance(v.GetType(), true); }
                catch (MissingMethodException) { return v; }
            }
            if (v is Array arr)
            {
                Array copy = (Array)arr.Clone();
                if (arr.Rank == 1)
                    for (int i = 0; i < copy.Length; i++)
                    {
                        object e = copy.GetValue(i);
                        if (e is Object) copy.SetValue(CopyValue(e, map), i);
                    }
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in src) copy.Add(e is Object ? CopyValue(e, map) : e);
                return copy;
            }
            // Any other value is shared with the original as is, so a public field holding a
            // serializable class, a dictionary or another reference type points at the same
            // instance in both objects, and Object references inside it are not re-pointed; Unity
            // gives the clone its own copy of serializable classes and leaves types it cannot
            // serialize at their initial values.
            return v;
        }

        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
