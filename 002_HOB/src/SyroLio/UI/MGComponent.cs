/*
 * Base for UI components. Unity's Start and Update reach the OnStart and OnUpdate hooks only in
 * play mode. enabled is replaced so that writing it also toggles the GameObject. IsReleased tracks
 * whether an instance is free for reuse: Release sets it, and any write to enabled clears it.
 */
using SyroLio.Core;
using UnityEngine;


namespace SyroLio.UI
{   
    
    /// <summary>
    /// Base class of the UI components.
    /// </summary>
    public abstract class MGComponent : MGMonoBehaviour
    {
        /// <summary>
        /// Gets reference to object using pool.
        /// </summary>
        private bool _isReleased = true;                      

        //Это не трогать!!!
        protected sealed override void Start()
        {
            // In the editor outside play mode, OnStart is skipped.
            if (Application.isEditor && !Application.isPlaying)
                return;
            OnStart();
        }
        public bool IsReleased 
        {
            get { return _isReleased; } 
            private set { _isReleased = value; }
        }
        /// <summary>
        /// Sets the enable flag. Use it instead use SetActive
        /// </summary>
        public new bool enabled
        {
            // Reads activeInHierarchy, so this returns false while a parent is inactive, even
            // after true was written.
            get { return gameObject.activeInHierarchy; }
            set
            {
                base.enabled = value;
                gameObject.SetActive(value);
                // Any write, false included, marks the instance as taken.
                IsReleased = false;
            }
        }
        /// <summary>
        /// Release this instance to reuse
        /// </summary>
        public void Release()
        {
            // This must come before setting IsReleased, because the enabled setter clears
            // IsReleased.
            enabled = false;
            IsReleased = true;
        }
        protected virtual void OnStart() 
        {
        }
        /// <summary>
        /// Does action in Unity OnEnable method
        /// </summary>
        protected virtual void OnEnable()
        { 
        }
        /// <summary>
        /// Does action in Unity OnDisable method
        /// </summary>
        protected virtual void OnDisable()
        {
        }
        /// <summary>
        /// Does action in Unity Update method
        /// </summary>
        protected virtual void OnUpdate()
        {
 
        }

        void Update()
        {
            // Same play-mode guard as Start, so OnUpdate never runs in edit mode.
            if (Application.isEditor && !Application.isPlaying)
                return;
            OnUpdate();
        }
    }
}
