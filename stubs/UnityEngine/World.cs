// Stand-in for the Unity engine's scene: the objects that live in it, the destroy queue and method calls by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        internal static IEnumerable<GameObject> Active()
        {
            return objects.Where(go => !go.destroyed && go.activeInHierarchy && go.inScene).ToList();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsGenericMethodDefinition));
                methods[key] = found = list.ToArray();
            }
            return found;
        }

        internal static bool Call(Component target, string name, object value, bool withValue)
        {
            MethodInfo[] candidates = Methods(target.GetType(), name).Where(c => c.GetParameters().Length <= 1).ToArray();
            if (candidates.Length == 0) return false;
            MethodInfo m = candidates.FirstOrDefault(c => c.GetParameters().Length == (withValue ? 1 : 0)) ?? candidates[0];
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? new object[0] : new[] { Convert(value, ps[0].ParameterType) };
            object result = Invoke(m, target, args);
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (type.IsPrimitive || type.IsEnum))
                return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
            return value;
        }

        internal static void FlushDestroyed()
        {
            foreach (var pair in destroyQueue.Where(p => p.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(pair);
                if (pair.Key) pair.Key.DestroyNow();
            }
            objects.RemoveAll(go => go.destroyed);
        }
    }
}
