// Stand-in for the Unity engine (UnityEngine): a plain replacement that lets the game's scripts run
// on .NET. Objects, components and the scene's object list; the frame loop lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || ((a is null || a.destroyed) && (b is null || b.destroyed));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Gone at the end of the frame; a second Destroy does nothing.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null && !Engine.destroyQueue.Contains(obj)) Engine.destroyQueue.Add(obj);
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            foreach (var component in Engine.components)
                if (component is T found && !component.destroyed && component.gameObject.activeInHierarchy)
                    return found;
            return null;
        }
    }

    public class ScriptableObject : Object { }

    public class Texture2D : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.owner = this;
            components.Add(component);
            Engine.components.Add(component);
            // During a scene load Awake waits until every object is set up.
            if (!Engine.loading) Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
                if (component is T found && !component.destroyed) return found;
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public bool CompareTag(string tag) => owner.tag == tag;

        public T GetComponent<T>() => owner.GetComponent<T>();

        /// <summary>This object's components of type T, then its children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (var component in owner.components)
                if (component is T match && !component.destroyed) found.Add(match);
            foreach (var child in transform.children)
                found.AddRange(child.GetComponentsInChildren<T>());
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now, then once a frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>Only for the children lookup: a child does not move with its parent.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }
}
