// Stand-in for Unity's Object.Instantiate: deep-clones a GameObject tree with its components and
// their serialized field values, re-pointing references inside the clone to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Headless
{
    static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, false);
            if (parent != null) clone.transform.SetParentSilently(parent);
            if (position.HasValue) clone.transform.position = position.Value;
            else if (parent != null && worldPositionStays) clone.transform.position = source.transform.position;
            bool asset = parent != null && parent.gameObject.isAsset;
            if (!asset) EngineLoop.AddTree(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelf;
            map[source] = copy;
            foreach (Component c in source.components)
                if (!c.destroyed) map[c] = copy.AddComponentQuietly(c.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentSilently(copy.transform);
            return copy;
        }

        /// <summary>Engine types copy their whole state; the project's types copy what Unity serializes.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map, bool all)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !engine) continue;
                    if (t == typeof(Transform) && f.Name != "<localPosition>k__BackingField" && f.Name != "<localScale>k__BackingField" && f.Name != "<localRotation>k__BackingField") continue;
                    bool serialized = all || engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized;
                    if (!serialized) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out object m) ? m : o;
            // A click wired to a script inside the clone calls the copy of that script.
            if (value is Delegate d && d.Target is Object target && map.TryGetValue(target, out object copied))
                return Delegate.CreateDelegate(d.GetType(), copied, d.Method);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is UnityEventBase || (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !type.IsValueType
                && type.Assembly != typeof(object).Assembly && !type.Assembly.GetName().Name.StartsWith("System")))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, true);
                return copy;
            }
            return value;
        }
    }
}
