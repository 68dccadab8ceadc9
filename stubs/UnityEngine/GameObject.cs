// Stand-in for the Unity engine's GameObject, Component, Behaviour and Transform: plain, does just
// enough for the game's scripts to run (hierarchy, activation, components, world and local pose).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An object in a scene: a Transform and components, active or not.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        internal int _sceneHandle;

        private readonly Transform _transform;
        private bool _activeSelf = true;

        /// <summary>
        /// A new active GameObject in the active (or loading) scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            _sceneHandle = Engine.CurrentSceneHandle;
            _transform = (Transform)Engine.Attach(this, typeof(Transform));
            Engine.Register(this);
        }

        /// <summary>
        /// The object's Transform.
        /// </summary>
        public Transform transform
        {
            get { return _transform; }
        }

        /// <summary>
        /// Its own active flag.
        /// </summary>
        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        /// <summary>
        /// Active itself and all its parents, in a scene (never for a prefab).
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                var parent = _transform.parent;
                return !_destroyed && _activeSelf &&
                       (parent == null ? _sceneHandle != Engine.PrefabHandle : parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// The tag ("Untagged" by default).
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// The first active GameObject with this name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.FindAll<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        }

        /// <summary>
        /// The first active GameObject with this tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.FindAll<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.tag == tag);
        }

        /// <summary>
        /// Whether the tag is this one.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>
        /// Activates or deactivates the object; its behaviours get OnEnable/OnDisable (and Awake first).
        /// </summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.Refresh(this);
        }

        /// <summary>
        /// Adds a component; on an active object its Awake and OnEnable run at once (during a scene
        /// build or an Instantiate, once that ends).
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component of the type; its serialized UnityEvent fields get empty events.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            var component = Engine.Attach(this, componentType);
            Engine.FillEvents(component);
            Engine.Refresh(this);
            return component;
        }

        /// <summary>
        /// The first component of type T on this object.
        /// </summary>
        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The first T on this object or an active child, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// Every T on this object and its active children, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// The first T on this object or a parent, going up, on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var current = _transform; current != null; current = current.parent)
            {
                var found = current.gameObject.activeInHierarchy ? current.gameObject.GetComponent<T>() : default(T);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the named method (whatever its access) on every MonoBehaviour of this object,
        /// with value if the method takes one argument. The host sends physics messages this way.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject _gameObject;

        /// <summary>
        /// The object it is on.
        /// </summary>
        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        /// <summary>
        /// Its object's Transform.
        /// </summary>
        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        /// <summary>
        /// Its object's name.
        /// </summary>
        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        /// <summary>
        /// Whether its object's tag is this one.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        /// <summary>
        /// The first component of type T on its object.
        /// </summary>
        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The first T on its object or an active child.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Every T on its object and its active children.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// The first T on its object or a parent.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;

        /// <summary>
        /// Enabled behaviours are updated; a change raises OnEnable/OnDisable on an active object.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    Engine.RefreshBehaviour(behaviour);
                }
            }
        }
    }

    /// <summary>
    /// Position, rotation and scale, and the parent/child hierarchy.
    /// </summary>
    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        /// <summary>
        /// Position relative to the parent.
        /// </summary>
        public Vector3 localPosition { get; set; }

        /// <summary>
        /// Rotation relative to the parent.
        /// </summary>
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// Scale relative to the parent.
        /// </summary>
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// The parent; setting it keeps the world pose.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// The topmost parent (itself when it has none).
        /// </summary>
        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        /// <summary>
        /// The number of children.
        /// </summary>
        public int childCount
        {
            get { return _children.Count; }
        }

        /// <summary>
        /// World position.
        /// </summary>
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        /// <summary>
        /// World rotation.
        /// </summary>
        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        /// <summary>
        /// World rotation as Euler angles in degrees (0..360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>
        /// World scale (rotation ignored).
        /// </summary>
        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        /// <summary>
        /// World x axis.
        /// </summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>
        /// The child at index.
        /// </summary>
        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary>
        /// Sets the parent, keeping the world pose.
        /// </summary>
        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Sets the parent; worldPositionStays keeps the world pose, else the local pose is kept.
        /// Moving under an inactive parent (or out of one) raises OnDisable/OnEnable.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent)
            {
                return;
            }
            bool wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            int sceneHandle = root.gameObject._sceneHandle;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = parent;
            if (parent == null)
            {
                gameObject._sceneHandle = sceneHandle;
            }
            else
            {
                parent._children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                Engine.Refresh(gameObject);
            }
        }

        /// <summary>
        /// A point from local to world space.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            var inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        /// <summary>
        /// A point from world to local space.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (inParent - localPosition), localScale);
        }

        /// <summary>
        /// Turns the forward axis towards the target, up kept up.
        /// </summary>
        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        /// <summary>
        /// Turns the forward axis towards the world position, up kept up.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        internal void DetachFromParent()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent = null;
            }
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    /// <summary>
    /// A UI element's Transform.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
