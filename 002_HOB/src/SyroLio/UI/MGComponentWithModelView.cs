/*
 * Adds a second observer, ObserverView, which subclasses supply. Each non-null model assignment
 * subscribes it and immediately sends the model to it, alongside the component's own observer from
 * the base setter. Assigning null stores null and subscribes nothing.
 */
using SyroLio.Core;
using System;
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>
    /// MVC Implementation of View with auto binding logic between model values and view values.
    /// </summary>
    /// <typeparam name="T">Model type.</typeparam>
    public abstract class MGComponentWithModelView<T> : MGComponentWithModel<T>
        where T : Observable 
    {
        /// <summary>
        /// Implement this to  bind model to view.
        /// </summary>
        protected abstract IObserver ObserverView
        {
            // Read several times per assignment, so it should return the same instance each time,
            // or additions and removals will not match.
            get;
        }
        /// <summary>
        /// Sets the model.
        /// </summary>
        /// <param name="model">Model.</param>
        protected override void OnApplyModel(T model)
        {
            // Unsubscribes from the previous model before the new one is stored.
            if (Model != null)
            {
                Model.RemoveObserver(ObserverView);
            }
            base.OnApplyModel(model);
            // A null model leaves ObserverView subscribed to nothing.
            if (model == null)
            {
                return;
            }
            model.AddObserver(ObserverView);
            // Pushes the current model state at once, so bound view values are filled without
            // waiting for a change.
            ObserverView.OnObjectChanged(model);
        }
        /// <summary>
        /// Sets null to the model.
        /// </summary>
        /// <param name="model">Model.</param>
        protected override void OnModelChanged(T model)
        {
     
        }
    }
}
