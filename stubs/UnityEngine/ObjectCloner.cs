// Part of the Unity engine stand-in: Instantiate's copying (not a Unity type). Clones a hierarchy with all its
// components. Engine (UnityEngine and Spine assembly) components get all their instance fields copied; game
// scripts get their public and [SerializeField] fields of serializable types. Lists and arrays are copied
// element by element, [Serializable] objects by value, and references to objects inside the original point
// into the clone. Never copied: readonly, [NonSerialized] and delegate fields, and collections other than
// List<T> and arrays in engine components (these keep what the new component's constructor made).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private const int MaxDepth = 10;

        internal static Object Instantiate(Object original, Transform parent, bool hasParent, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (go == null)
            {
                go = component.m_GameObject;
            }
            bool prefab = EngineWorld.PrefabDepth > 0 || (hasParent && parent != null && parent.m_GameObject.m_IsPrefab);
            GameObject root = CreateShell(go, map, prefab);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                    Behaviour b = pair.Key as Behaviour;
                    if (b != null)
                    {
                        ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                    }
                }
            }
            root.m_Name = go.m_Name + "(Clone)";
            Transform rt = root.m_Transform;
            Transform ot = go.m_Transform;
            if (hasParent && parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            if (hasPose)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            else if (!hasParent && ot.m_Parent != null)
            {
                rt.position = ot.position;
                rt.rotation = ot.rotation;
            }
            if (!prefab)
            {
                Register(root);
                if (root.activeInHierarchy)
                {
                    EngineWorld.Activate(root);
                }
            }
            return component == null ? root : map[component];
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
                if (c is Transform || c.m_Destroyed)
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
                if (child.m_GameObject.m_Destroyed)
                {
                    continue;
                }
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

        private static bool IsStopType(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(ValueType);
        }

        private static bool IsListType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; !IsStopType(t); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (engine)
                    {
                        if (IsOtherCollection(f.FieldType))
                        {
                            continue;
                        }
                    }
                    else if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !IsSerializable(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(dst, CloneValue(f.GetValue(src), engine, map, depth));
                }
            }
        }

        private static bool IsOtherCollection(Type t)
        {
            return t != typeof(string) && !t.IsArray && !IsListType(t) && typeof(IEnumerable).IsAssignableFrom(t);
        }

        // The engine's serialization rules for a field of a game script.
        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            }
            if (IsListType(t))
            {
                return IsSerializableElement(t.GetGenericArguments()[0]);
            }
            return IsSerializableElement(t);
        }

        private static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsListType(t) || t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType)
            {
                return true;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CloneValue(object value, bool engine, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (vt.IsArray)
            {
                Array a = (Array)value;
                if (a.Rank != 1)
                {
                    return value;
                }
                Array na = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    na.SetValue(CloneValue(a.GetValue(i), engine, map, depth + 1), i);
                }
                return na;
            }
            if (IsListType(vt))
            {
                IList l = (IList)value;
                IList nl = (IList)Activator.CreateInstance(vt);
                foreach (object item in l)
                {
                    nl.Add(CloneValue(item, engine, map, depth + 1));
                }
                return nl;
            }
            if (IsEngineType(vt) || engine || depth > MaxDepth)
            {
                // engine values and plain objects held by engine components are shared as they are
                return value;
            }
            object copy = Activator.CreateInstance(vt, true);
            CopyFields(value, copy, vt, map, depth + 1);
            return copy;
        }
    }
}
