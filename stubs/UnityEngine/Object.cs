// Stand-in for the Unity engine's Object and ScriptableObject: plain, does just enough for the
// game's scripts to run (names, Unity's "destroyed equals null", Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns; a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        private string _name = string.Empty;

        internal bool _destroyed;

        /// <summary>
        /// The object's name (a component's is its GameObject's).
        /// </summary>
        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// False for null or destroyed objects.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        /// <summary>
        /// Equal when both are the same object or both null or destroyed.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        /// <summary>
        /// Not ==.
        /// </summary>
        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// As ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return other is Object obj ? this == obj : other == null && IsNull(this);
        }

        /// <summary>
        /// Identity hash.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// "name (type)".
        /// </summary>
        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Destroys the object at the end of the frame (a GameObject with its children and components).
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// Destroys the object at once.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        /// <summary>
        /// Keeps the object's root GameObject through Single scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject == null)
            {
                return;
            }
            var root = gameObject.transform.root.gameObject;
            if (root._sceneHandle != Engine.PrefabHandle)
            {
                root._sceneHandle = Engine.DontDestroyHandle;
            }
        }

        /// <summary>
        /// The first component of type T on an active GameObject in a loaded scene (never on a prefab).
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.FindAll<T>().FirstOrDefault();
        }

        /// <summary>
        /// Every component of type T on active GameObjects in loaded scenes.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindAll<T>().ToArray();
        }

        /// <summary>
        /// Clones a GameObject (or a component's GameObject) with its hierarchy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Clones a GameObject (or a component's GameObject) with its hierarchy under parent, keeping
        /// its local pose. References into the original's hierarchy point into the clone; UnityEvent
        /// fields are new empty events. Awake/OnEnable run once the whole clone is built.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var sourceObject = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.Deferred(() =>
            {
                var clone = CloneHierarchy(sourceObject, map);
                clone.name = sourceObject.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                {
                    CopySerializedFields(pair.Key, pair.Value, map);
                }
                clone.transform.SetParent(parent, false);
            });
            return (T)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.tag = source.tag;
            clone.SetActive(source.activeSelf);
            var transform = clone.transform;
            transform.localPosition = source.transform.localPosition;
            transform.localRotation = source.transform.localRotation;
            transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = transform;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                map[component] = Engine.Attach(clone, component.GetType());
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CloneHierarchy(source.transform.GetChild(i).gameObject, map).transform.SetParent(transform, false);
            }
            return clone;
        }

        private static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in Engine.SerializedFields(source.GetType()))
            {
                field.SetValue(target, CloneValue(field.GetValue(source), map));
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case UnityEventBase _:
                    return Activator.CreateInstance(value.GetType());
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < arrayCopy.Length; i++)
                    {
                        arrayCopy.SetValue(CloneValue(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(CloneValue(item, map));
                }
                return list;
            }
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || value is IEnumerable)
            {
                return value;
            }
            var copy = Engine.NewInstance(type);
            CopySerializedFields(value, copy, map);
            return copy;
        }

        internal static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj._destroyed;
        }
    }

    /// <summary>
    /// A data asset that lives outside scenes.
    /// </summary>
    public class ScriptableObject : Object
    {
        /// <summary>
        /// A new instance of T, its UnityEvent fields filled with empty events.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>
        /// A new instance of the type, its UnityEvent fields filled with empty events.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Engine.NewInstance(type);
            Engine.FillEvents(instance);
            return instance;
        }
    }
}
