// Stand-in for UnityEngine (the Unity engine): GameObject, a named, activatable holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _live;
        internal bool _keepOnLoad;
        internal System.Text.Json.JsonElement? _description;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            var t = new Transform();
            t._gameObject = this;
            _components.Add(t);
            if (live)
            {
                _live = true;
                Engine.Objects.Add(this);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.Objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            // When no active object has the name, this stub makes and returns a new one, where
            // Unity returns null.
            return new GameObject(name);
        }

        public int layer { get; set; }

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                var parent = transform._parent;
                return _live && !_destroyed && _activeSelf && (parent == null || parent._gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value != _activeSelf)
            {
                Engine.ChangeActivation(this, () => _activeSelf = value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required._type) == null)
                {
                    AddComponent(required._type);
                }
            }
            var c = Attach(type);
            Prefabs.FillNulls(c, null, false);
            if (activeInHierarchy)
            {
                Engine.Awaken(c);
            }
            return c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            for (var t = transform; t != null && !includeInactive; t = t._parent)
            {
                if (!t._gameObject._activeSelf)
                {
                    return found.ToArray();
                }
            }
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go._activeSelf)
            {
                return;
            }
            foreach (var c in go._components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (var child in go.transform._children)
            {
                Collect(child._gameObject, includeInactive, found);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (var c in _components.ToArray())
            {
                // A component without the method is passed over silently, and so is an object
                // where no component has it; Unity's default requires a receiver and logs an error
                // when none is found.
                var method = Engine.FindMethod(c.GetType(), methodName, 1) ?? Engine.FindMethod(c.GetType(), methodName, 0);
                if (method != null)
                {
                    Engine.Invoke(c, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
        }
    }
}
