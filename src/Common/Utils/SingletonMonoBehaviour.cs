using UnityEngine;

namespace VelraVel.Common.Runtime.Utils
{
    /// <summary>
    /// One instance per type that lives across scene loads: found in the scene or made on a new
    /// GameObject. Subclasses set up in Initialise and tear down in CleanUp (not Awake/OnDestroy).
    /// </summary>
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T _instance;

        /// <summary>
        /// The scene's instance, or a new one on a GameObject named after the type.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }

                if (_instance == null)
                {
                    // AddComponent by Type so that T may be a private nested class.
                    _instance = (T)new GameObject(typeof(T).Name).AddComponent(typeof(T));
                }

                return _instance;
            }
        }

        protected void Awake()
        {
            if (_instance != null && !ReferenceEquals(_instance, this))
            {
                Destroy(gameObject);
                return;
            }

            _instance = (T)this;
            DontDestroyOnLoad(gameObject);
            Initialise();
        }

        protected void OnDestroy()
        {
            // A destroyed duplicate leaves the instance alone.
            if (!ReferenceEquals(_instance, this))
            {
                return;
            }

            CleanUp();
            _instance = null;
        }

        /// <summary>
        /// Runs once when the instance wakes.
        /// </summary>
        protected virtual void Initialise()
        {
        }

        /// <summary>
        /// Runs when the instance is destroyed.
        /// </summary>
        protected virtual void CleanUp()
        {
        }
    }
}
