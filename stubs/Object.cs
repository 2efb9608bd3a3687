// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, Transform,
// RectTransform): plain behaviour written for this program, so that the game's scripts run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;
        private string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                EngineLoop.destroy(go);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // The root of the hierarchy is kept even when obj sits under a parent; Unity keeps
            // only root objects and warns for a child instead.
            if (go != null)
                go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t)
                            return t;
            return null;
        }

        // Copies a GameObject with its components and children (component fields are copied as they are).
        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject copy = clone((GameObject)original, parent);
            EngineLoop.activate(copy);
            return copy;
        }

        private static GameObject clone(GameObject go, Transform parent)
        {
            GameObject copy = new GameObject(go.name + "(Clone)") { live = false };
            copy.layer = go.layer;
            copy.activeSelfField = go.activeSelf;
            copy.transform.setParent(parent);
            copy.rectTransform.copyFrom(go.rectTransform);
            foreach (Component c in go.components)
            {
                if (c is Transform)
                    continue;
                // Unlike Unity, which points references inside a copied hierarchy at the new
                // copies, a field naming a child or component of the original still names the
                // original here.
                Component cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                cc.resetState();
                copy.components.Add(cc);
            }
            foreach (Transform child in go.transform.children.ToArray())
                clone(child.gameObject, copy.transform);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        // Awake/OnEnable have been sent for the current activation.
        internal bool live;
        internal bool activeSelfField = true;
        internal readonly RectTransform rectTransform;

        public int layer { get; set; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform as its transform, where Unity's new GameObject
            // gets a plain Transform.
            rectTransform = new RectTransform { gameObject = this };
            components.Add(rectTransform);
            live = true;
            EngineLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField || destroyed)
                return;
            activeSelfField = value;
            if (value)
                EngineLoop.activate(this);
            else
                EngineLoop.deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (live && c is MonoBehaviour mb)
                EngineLoop.awake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            collect(this, list, includeInactive);
            return list.ToArray();
        }

        private static void collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            list.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
                collect(child.gameObject, list, includeInactive);
        }

        // Calls the method of that name (private ones included) on every script of this object.
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                EngineLoop.call(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual void resetState()
        {
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.live && mb.awoken)
                    EngineLoop.call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localEulerAngles;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f)); }
        }

        // Plain world placement: a child is offset from its parent, without rotation or scale.
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Quaternion rotation
        {
            // Local angles stand for the rotation, so a parent's rotation is ignored; Unity's
            // rotation, forward and LookAt work in world space.
            get { return Quaternion.Euler(localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Vector3 forward
        {
            get
            {
                float x = localEulerAngles.x * Mathf.Deg2Rad, y = localEulerAngles.y * Mathf.Deg2Rad;
                return new Vector3(Mathf.Sin(y) * Mathf.Cos(x), -Mathf.Sin(x), Mathf.Cos(y) * Mathf.Cos(x));
            }
        }

        public Transform parent
        {
            get { return _parent; }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            setParent(parent);
            if (worldPositionStays)
                position = world;
            if (gameObject.activeInHierarchy)
                EngineLoop.activate(gameObject);
            else
                EngineLoop.deactivate(gameObject);
        }

        internal void setParent(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles += eulers;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
            localEulerAngles = new Vector3(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }

        public Rect rect
        {
            // Assumes a centred pivot with sizeDelta as the full size, e.g. 100 by 40 gives (-50,
            // -20, 100, 40); Unity's rect also depends on anchors and pivot.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        internal void copyFrom(RectTransform other)
        {
            localPosition = other.localPosition;
            localEulerAngles = other.localEulerAngles;
            localScale = other.localScale;
            anchoredPosition = other.anchoredPosition;
            sizeDelta = other.sizeDelta;
        }
    }
}
