// Stand-in for UnityEngine (the Unity engine): Object, the base of every engine object.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        private string _name = "";
        internal bool _destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public int GetInstanceID()
        {
            return _id;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x._destroyed;
            bool yNull = y is null || y._destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other == null ? this == null : other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.PendingDestroy.Add(obj);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Prefabs.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Prefabs.Instantiate(original, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.Objects.ToArray())
            {
                var c = go.activeInHierarchy ? go.GetComponent(type) : null;
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new System.Collections.Generic.List<T>();
            foreach (var go in Engine.Objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (var c in go._components)
                    {
                        if (c is T t)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // The root of a child object is marked here; Unity applies this only to root
                // objects and warns for a child.
                go.transform.Root.gameObject._keepOnLoad = true;
            }
        }
    }
}
