// Stand-in for the engine's Instantiate copy (UnityEngine): copies a hierarchy and its serialized field values,
// re-pointing references that lie inside the copied hierarchy to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the serializable flags are what the engine's copy honours

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly stubAssembly = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)CreateRaw(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    EngineLoop.CallByName(copy, "Awake");
                    EngineLoop.CallByName(copy, "OnEnable");
                }
                return copy;
            }
            EngineLoop.BeginDefer();
            try
            {
                List<(object, object)> pairs = new List<(object, object)>();
                GameObject root = CopyTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (var (from, to) in pairs)
                {
                    CopyFields(from, to, map);
                }
                Transform t = root.transform;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                }
                if (setPose)
                {
                    t.position = pos;
                    t.rotation = rot;
                }
                else if (parent == null)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
                return (Object)map[original];
            }
            finally
            {
                EngineLoop.EndDefer();
            }
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(object, object)> pairs)
        {
            GameObject dst = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            dst.active = src.activeSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform)
            {
                pairs.Add((src.transform, dst.transform));
            }
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = (Component)CreateRaw(c.GetType());
                dst.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
                EngineLoop.ComponentAdded(n);
                if (c is Behaviour b)
                {
                    ((Behaviour)n).enabled = b.enabled;
                }
            }
            foreach (Transform child in src.transform.children)
            {
                CopyTree(child.gameObject, map, pairs).transform.SetParent(dst.transform, false);
            }
            return dst;
        }

        // The engine's serializer never leaves a serialized field of the game's types null: strings become
        // empty, arrays and lists empty, and [Serializable] classes (UnityEvent among them) new instances.
        internal static void FillSerializedDefaults(object obj, int depth)
        {
            for (Type t = obj.GetType(); t != null && !IsCore(t) && t.Assembly != stubAssembly && depth < 7; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.GetValue(obj) != null || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    if (ft == typeof(string))
                    {
                        f.SetValue(obj, "");
                    }
                    else if (ft.IsArray)
                    {
                        f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
                        || ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft)
                        && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft);
                        f.SetValue(obj, value);
                        FillSerializedDefaults(value, depth + 1);
                    }
                }
            }
        }

        private static object CreateRaw(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        private static bool IsCore(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject);
        }

        // Engine-side (stand-in) types keep all their state; the game's types copy what the engine serializes:
        // public fields and [SerializeField] ones, never [NonSerialized] ones.
        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && !IsCore(t); t = t.BaseType)
            {
                bool stub = t.Assembly == stubAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))))
                    {
                        continue;
                    }
                    object value = CopyValue(f.GetValue(src), map, stub, out bool skip);
                    if (!skip)
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map, bool stub, out bool skip)
        {
            skip = false;
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Type)
            {
                return v;
            }
            if (map.TryGetValue(v, out object done))
            {
                return done;
            }
            // Delegates are copied here, with handlers on objects in the copied hierarchy moved to
            // their copies; the engine does not serialize delegate fields, so its clone does not
            // receive the original's handlers.
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    bool retarget = part.Target is Object target && map.ContainsKey(target);
                    result = Delegate.Combine(result, retarget ? Delegate.CreateDelegate(part.GetType(), map[part.Target], part.Method) : part);
                }
                return result;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyItem(a.GetValue(i), map, stub), i);
                }
                return copy;
            }
            if (t.IsGenericType && v is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object item in list)
                {
                    copy.Add(CopyItem(item, map, stub));
                }
                return copy;
            }
            // Dictionaries are copied entry by entry here; the engine's serializer does not
            // serialize dictionary fields, so its clone does not receive these entries.
            if (t.IsGenericType && v is IDictionary dict)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (DictionaryEntry e in dict)
                {
                    copy[CopyItem(e.Key, map, stub)] = CopyItem(e.Value, map, stub);
                }
                return copy;
            }
            // Through the map, an instance of a plain [Serializable] class that two fields share
            // stays shared in the copy; the engine's serializer stores such objects by value, so
            // without [SerializeReference] each field gets its own copy.
            if (t.Assembly == stubAssembly || ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly))
            {
                object copy = CreateRaw(t);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            skip = !stub;
            return v;
        }

        private static object CopyItem(object v, Dictionary<object, object> map, bool stub)
        {
            object copy = CopyValue(v, map, stub, out bool skip);
            return skip ? v : copy;
        }
    }
}
