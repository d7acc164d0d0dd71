// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. Not Unity's code: only the members the game and its player call,
// doing the engine's part (see Engine.cs for the frame loop that drives them).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // Set when a Destroy takes effect; from then on the object compares equal to null.
        internal bool destroyed;
        private string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        /// <summary>
        /// Only a GameObject can be cloned here, because a component or other object fails this
        /// cast; Unity also accepts a component, clones its whole GameObject and returns the copy's
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object =>
            (T)(Object)Engine.Clone((GameObject)(Object)original, null, null);

        /// <summary>
        /// The rotation is ignored here, while Unity applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)(Object)Engine.Clone((GameObject)(Object)original, position, parent);

        public static void DontDestroyOnLoad(Object target) =>
            Engine.kept.Add(target is Component c ? c.gameObject : (GameObject)target);

        // Components of that type on active objects, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var c in Engine.components)
                if (c is T t && c && c.gameObject.activeInHierarchy) found.Add(t);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public Transform transform { get; internal set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject() => Engine.objects.Add(this);

        // A RectTransform in the list replaces the Transform.
        public GameObject(string name, params Type[] components) : this()
        {
            this.name = name;
            transform = (Transform)AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.AwakeTree(this);
        }

        public Component AddComponent(Type componentType) => Attach((Component)Activator.CreateInstance(componentType));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (transform is object) Engine.AwakeTree(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        // Components on this object and its children that are active, the object itself included.
        public Component[] GetComponentsInChildren(Type type)
        {
            var found = new List<Component>();
            Collect(this, type, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, List<Component> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components)
                if (type.IsInstanceOfType(c)) found.Add(c);
            foreach (var child in go.transform.children)
                Collect(child.gameObject, type, found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);

        // The copy Instantiate puts on a clone; engine components copy their whole state.
        internal virtual Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        // A script's clone is a new instance; its public fields are copied by Engine.Clone.
        internal override Component CloneFor(GameObject owner)
        {
            var copy = (MonoBehaviour)Activator.CreateInstance(GetType());
            copy.gameObject = owner;
            copy.enabled = enabled;
            return copy;
        }
    }

    // Positions only: no rotation or scale. The world position is the parent's plus the local one.
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Transform)base.CloneFor(owner);
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Here this is just the x and y of localPosition; in Unity it is measured from the anchors
        /// and pivot, so the two differ unless those line up.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        /// <summary>
        /// Only the width is filled, taken straight from sizeDelta, and height and position stay 0;
        /// Unity computes rect from the parent's size and the anchors as well, so there width
        /// equals sizeDelta.x only when the horizontal anchors meet.
        /// </summary>
        public Rect rect => new Rect { width = sizeDelta.x };
    }
}
