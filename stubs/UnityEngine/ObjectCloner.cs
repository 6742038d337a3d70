// Part of the Unity engine stand-in: Instantiate's copying (not a Unity type). Clones a hierarchy with all its
// components. Engine (UnityEngine and Spine assembly) components get all their instance fields copied; game
// scripts get their public fields. Lists and arrays are copied element by element, and references to objects
// inside the original point into the clone. Never copied: readonly and [NonSerialized] fields, and collections
// other than List<T> and arrays in engine components (these keep what the new component's constructor made).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        // The clone keeps the original's local pose at the scene root; inside EngineHost.PrefabScope it is a prefab.
        internal static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool prefab = EngineWorld.PrefabDepth > 0;
            GameObject root = CreateShell(original, map, prefab);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                    Behaviour b = pair.Key as Behaviour;
                    if (b != null)
                    {
                        ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                    }
                }
            }
            root.m_Name = original.m_Name + "(Clone)";
            if (!prefab)
            {
                Register(root);
                if (root.activeInHierarchy)
                {
                    EngineWorld.Activate(root);
                }
            }
            return root;
        }

        private static GameObject CreateShell(GameObject source, Dictionary<Object, Object> map, bool prefab)
        {
            GameObject g = new GameObject(source.m_Name, prefab);
            g.m_ActiveSelf = source.m_ActiveSelf;
            g.layer = source.layer;
            g.tag = source.tag;
            map[source] = g;
            map[source.m_Transform] = g.m_Transform;
            Transform st = source.m_Transform;
            g.m_Transform.m_LocalPosition = st.m_LocalPosition;
            g.m_Transform.m_LocalRotation = st.m_LocalRotation;
            g.m_Transform.m_LocalScale = st.m_LocalScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = g;
                g.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cg = CreateShell(child.m_GameObject, map, prefab);
                cg.m_Transform.m_Parent = g.m_Transform;
                g.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return g;
        }

        private static void Register(GameObject go)
        {
            EngineWorld.AddObject(go);
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    EngineWorld.Register(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Register(child.m_GameObject);
            }
        }

        private static bool IsEngineType(Type t)
        {
            Assembly a = t.Assembly;
            return a == typeof(Object).Assembly || a.GetName().Name == "Spine";
        }

        private static bool IsListType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // The fields declared below Component, Behaviour and MonoBehaviour.
        private static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (engine ? IsOtherCollection(f.FieldType) : !f.IsPublic)
                    {
                        continue;
                    }
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        private static bool IsOtherCollection(Type t)
        {
            return t != typeof(string) && !t.IsArray && !IsListType(t) && typeof(IEnumerable).IsAssignableFrom(t);
        }

        // The game scripts' public fields hold values, engine objects, or arrays and lists of these.
        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array a = value as Array;
            if (a != null)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    na.SetValue(CloneValue(a.GetValue(i), map), i);
                }
                return na;
            }
            if (value != null && IsListType(value.GetType()))
            {
                IList nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    nl.Add(CloneValue(item, map));
                }
                return nl;
            }
            // Other values, and plain objects held by engine components, are shared as they are.
            return value;
        }
    }
}
