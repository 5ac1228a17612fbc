/*
 * One kept-alive instance per type: Instance finds it in the scene or creates its GameObject.
 * Init runs in Awake, so it has run before Instance returns. While the application quits no new
 * instance is made and Instance may be null.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public abstract class MonoSingleton<T> : MGMonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;
        private static bool _isQuitting;
        private bool _isInitialized;

        public static T Instance
        {
            get
            {
                if (_instance == null && !_isQuitting)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                        new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance == null)
                _instance = (T)this;
            if (_isInitialized)
                return;
            _isInitialized = true;
            DontDestroyOnLoad(gameObject);
            Init();
        }

        protected virtual void Init()
        {
        }

        protected override void Start()
        {
            base.Start();
            OnStart();
        }

        protected virtual void OnStart()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (ReferenceEquals(_instance, this))
                _instance = null;
        }

        private void OnApplicationQuit()
        {
            _isQuitting = true;
        }
    }
}
