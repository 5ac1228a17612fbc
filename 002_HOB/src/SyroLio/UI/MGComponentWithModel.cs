/*
 * Binds an Observable model to a component. Assigning Model unsubscribes from the previous model
 * and enables the component for a non-null value. It then lets OnApplyModel store the value, and
 * for a non-null model it subscribes this component and immediately pushes the current state
 * through OnObjectChanged. A null model goes to OnModelChanged instead. The component is the
 * model's IObserver: every change of the model calls OnModelChanged with it.
 */
using UnityEngine;
using SyroLio.Core;

/// <summary>
/// This is where the method of attaching the model to the view is defined.
/// Serves to protect the integrity of the attachment model.
/// Script enable/disable with the model.
/// The model is created based on Observable.
/// </summary>
namespace SyroLio.UI
{
    /// <summary>
    /// Base generic implementation of MGComponent.
    /// </summary>
    /// <typeparam name="T"> Model of mvc</typeparam>    
    public abstract class MGComponentWithModel<T> : MGComponent, IObserver where T : Observable
    {
        /// <summary>
        /// Written only by OnApplyModel. An override that skips the base call leaves Model
        /// unchanged.
        /// </summary>
        private T _model = null;

        public bool HasModel
        {
            get{ return Model != null; }
        }
        /// <summary>        
        /// Apply data to component
        /// </summary>
        public T Model
        {
            get { return _model; }
            set
            {
                // Unsubscribes while Model still holds the previous value, so that model stops
                // notifying this component.
                if(Model != null)
                {
                    Model.RemoveObserver(this);
                }
                bool hasModel = value != null;

                if(hasModel)
                {
                    // Through MGComponent, this also activates the GameObject and clears
                    // IsReleased.
                    enabled = true;
                }
                else
                {
                    // The disable path runs only in play mode, for a component marked
                    // [ActivationWithModel].
                    if (Application.isPlaying)
                    {
                        if (GetType().IsDefined(typeof(ActivationWithModelAttribute), true))
                            enabled = false;
                    }
                }

                // Runs after enabling and before subscribing. Model keeps returning the old value
                // until the base implementation stores the new one.
                OnApplyModel (value);

                if(hasModel)
                {
                    // Subscribing and then calling OnObjectChanged right away makes the view show
                    // the model's current state without waiting for a change.
                    value.AddObserver(this);
                    (this as IObserver).OnObjectChanged(value);
                }
                else
                {
                    OnModelChanged (value);
                }
            }
        }
        /// <summary>
        /// Apply data to component  
        /// Overriding with check previous model if model not null
        /// </summary>
        /// <param name="model">Model Observable object.</param>        
        protected virtual void OnApplyModel (T model)
        {
            _model = model;
        }
        /// <summary>
        /// Reset model
        /// Overriding with check previous model if model not null
        /// </summary>
        /// <param name="model">Model Observable object.</param>
        protected virtual void OnModelChanged (T model)
        {
        }

        void IObserver.OnObjectChanged(Observable o)
        {
            OnModelChanged((T)o);
        }
    }    
}
