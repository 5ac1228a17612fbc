// Stand-in of the Unity engine: GameObject, Transform and RectTransform. Every GameObject carries a
// RectTransform. AddComponent honours [RequireComponent], fills serialized fields while SceneFiller is
// active, then calls Awake and OnEnable when the object is active (later, on activation, otherwise).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true, _keep, _asset;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every new GameObject gets a RectTransform here, unlike Unity, where a plain
            // GameObject gets a Transform and only UI objects carry a RectTransform.
            _transform = new RectTransform();
            Attach(_transform);
            PlayerLoop.Objects.Add(this);
            SceneFiller.Staged(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_active || _destroyed)
                    return false;
                var p = _transform._parent;
                return (object)p == null ? !_asset : p._go.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_active == value)
                return;
            bool was = activeInHierarchy;
            _active = value;
            if (activeInHierarchy != was)
                PlayerLoop.ActivationChanged(this, !was);
        }

        internal void Attach(Component c)
        {
            c._go = this;
            _components.Add(c);
            if (c is MonoBehaviour mb)
                PlayerLoop.Behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return _transform;
            if (type.IsAbstract)
            {
                Debug.LogError("Cannot add component of type " + type.Name + " because it is abstract");
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r._type) == null)
                    AddComponent(r._type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (SceneFiller._active > 0)
                SceneFiller.FillComponent(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
                PlayerLoop.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in _components)
                if (c is T t)
                    list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (var c in go._components)
                if (c is T t)
                    list.Add(t);
            foreach (var child in go._transform._children)
                Collect(child._go, list, includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            bool found = false;
            foreach (var c in _components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed && PlayerLoop.Send(mb, methodName, value))
                    found = true;
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        private Vector3 _localScale = Vector3.one;
        private Vector3 _localEulerAngles;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent))
                return;
            bool was = _go.activeInHierarchy;
            var world = position;
            if ((object)_parent != null)
                _parent._children.Remove(this);
            _parent = p;
            if ((object)p != null)
                p._children.Add(this);
            // Only the world position is kept when reparenting, while Unity's SetParent with
            // worldPositionStays also keeps world rotation and scale.
            if (worldPositionStays)
                position = world;
            if (_go.activeInHierarchy != was)
                PlayerLoop.ActivationChanged(_go, !was);
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)_parent == null)
                return;
            var list = _parent._children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public Vector3 position
        {
            // World position here is just the sum of local offsets up the parent chain, while
            // Unity also applies each parent's rotation and scale.
            get { return (object)_parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = (object)_parent == null ? value : value - _parent.position; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = value; }
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            // This returns the local x and y directly, unlike Unity, whose anchoredPosition is
            // measured from the anchors and also depends on the pivot.
            get { return _localPosition; }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }
    }
}
