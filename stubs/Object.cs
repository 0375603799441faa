// Stand-in for Unity's object model: Object, GameObject, Component, Transform, RectTransform,
// Behaviour and MonoBehaviour. Life-cycle messages, frames and scenes are run by StandIn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextID;
        private readonly int instanceID = ++nextID;
        private string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public int GetInstanceID() { return instanceID; }

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            // Quaternion.Angle here always computes the acos, so nearly equal rotations give a
            // tiny nonzero angle, whereas Unity returns 0 once the absolute dot product is above 1
            // - 1e-6.
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        internal static bool IsNull(Object o) { return o is null || o.destroyed; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return StandIn.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return StandIn.Clone(original, t => { t.position = position; t.rotation = rotation; });
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                StandIn.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>
        /// Only the name is returned here, unlike Unity, which appends the type in parentheses,
        /// such as "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, keptOnLoad;
        private bool active = true;
        private readonly Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, unlike Unity, where a plain GameObject
            // has an ordinary Transform.
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            StandIn.objects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public bool activeSelf { get { return active; } }
        internal bool IsAsset { get { return transform.root.gameObject.asset; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// The first activation runs Awake, then OnEnable; deactivation runs OnDisable and stops coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
                StandIn.Activate(this);
            else if (wasActive && !activeInHierarchy)
                StandIn.Deactivate(this);
        }

        internal void SetActiveQuiet(bool value) { active = value; }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.owner = this;
            StandIn.FillSerializedFields(component);
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                StandIn.behaviours.Add(behaviour);
                StandIn.Activate(this);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, unlike Unity, which treats a name containing '/' as a
            // path through the hierarchy.
            foreach (GameObject go in StandIn.objects)
                if (go.name == name && !go.destroyed && !go.IsAsset && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            // The parent has no setter in this stub; in Unity, assigning parent works like
            // SetParent with world position kept.
            get { return parentTransform; }
        }

        public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // Parent scale is ignored here: a child at local (1, 0, 0) under a parent scaled 2 is
            // one unit from it, where Unity puts it two units away.
            get { return parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (!(parentTransform is null))
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (!(newParent is null))
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void SetAsFirstSibling() { MoveSibling(0); }
        public void SetAsLastSibling() { MoveSibling(-1); }

        private void MoveSibling(int index)
        {
            if (parentTransform is null)
                return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(index < 0 ? parentTransform.children.Count : index, this);
        }

        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current is null)
                    return null;
            }
            return current;
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin;
        public Vector2 anchorMax = new Vector2(1, 1);
    }

    public class Behaviour : Component
    {
        internal bool awoken, enabledNow, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = StandIn.FindMethod(GetType(), methodName);
            object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            return StandIn.StartCoroutine(this, (IEnumerator)result, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            StandIn.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StandIn.invokes.Add(new StandIn.Invocation { owner = this, method = StandIn.FindMethod(GetType(), methodName), due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() { StandIn.invokes.RemoveAll(i => i.owner == this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal float due;
    }
}
