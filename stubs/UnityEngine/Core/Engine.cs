// Stand-in for UnityEngine (the Unity engine): the engine's inner state and message sending (not a Unity API).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (!_methods.TryGetValue(key, out var found))
            {
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                _methods[key] = found;
            }
            return found;
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            var method = FindMethod(c.GetType(), name, args.Length);
            if (method != null && !c._destroyed)
            {
                Invoke(c, method, args.Length == 0 ? null : args);
            }
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (var c in go._components.ToArray())
            {
                Send(c, name, arg);
            }
        }

        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Awaken(Component c)
        {
            if (!c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && c._gameObject.activeInHierarchy)
            {
                Send(c, "OnEnable");
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (var child in list[i].transform._children)
                {
                    list.Add(child._gameObject);
                }
            }
            return list;
        }

        internal static void ChangeActivation(GameObject root, Action change)
        {
            var list = Subtree(root);
            var before = list.ConvertAll(go => go.activeInHierarchy);
            change();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].activeInHierarchy == before[i])
                {
                    continue;
                }
                foreach (var c in list[i]._components.ToArray())
                {
                    if (before[i])
                    {
                        if (c is Behaviour b && b.enabled)
                        {
                            Send(c, "OnDisable");
                        }
                    }
                    else
                    {
                        Awaken(c);
                    }
                }
            }
        }

        internal static void GoLive(GameObject root)
        {
            var list = Subtree(root);
            foreach (var go in list)
            {
                go._live = true;
                Objects.Add(go);
            }
            foreach (var go in list)
            {
                foreach (var c in go._components.ToArray())
                {
                    if (go.activeInHierarchy)
                    {
                        Awaken(c);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject root)
            {
                var list = Subtree(root);
                foreach (var go in list)
                {
                    foreach (var c in go._components.ToArray())
                    {
                        Retire(c, go.activeInHierarchy);
                    }
                }
                root.transform._parent?._children.Remove(root.transform);
                foreach (var go in list)
                {
                    go._destroyed = true;
                    Objects.Remove(go);
                }
            }
            else if (obj is Component c)
            {
                // A Transform is skipped silently here; Unity refuses too, but logs an error.
                if (c is Transform)
                {
                    return;
                }
                Retire(c, c._gameObject.activeInHierarchy);
                c._gameObject._components.Remove(c);
            }
            obj._destroyed = true;
        }

        private static void Retire(Component c, bool active)
        {
            if (active && c is Behaviour b && b.enabled)
            {
                Send(c, "OnDisable");
            }
            if (c._awoken)
            {
                Send(c, "OnDestroy");
            }
            c._destroyed = true;
        }

        internal static void FlushDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                var pending = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var obj in pending)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void Clear()
        {
            foreach (var go in Objects.ToArray())
            {
                if (go.transform._parent == null)
                {
                    DestroyNow(go);
                }
            }
            Objects.Clear();
            PendingDestroy.Clear();
            Coroutines.Clear();
        }
    }
}
