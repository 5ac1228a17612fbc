/*
 * Strategy objects are attached to a UIController through SetController, or through the typed
 * Controller property, and Initialize runs the subclass's OnInitialize hook. TriggerSuppressed
 * defaults to false. UIControllerTriggerAttribute is an attribute base that receives the
 * controller in OnControllerStart and reports completion through its Finish event.
 */
using System;

namespace SyroLio.UI
{
    /// <summary>
    /// Extra
    /// </summary>
    public abstract class UIControllerStrategy
    {
        /// <summary>
        /// SetController and the typed Controller setter both write this field.
        /// </summary>
        internal UIController _controller;

        /// <summary>
        /// For flash controller or others. 
        /// </summary>
        public void Initialize()
        {
            OnInitialize();
        }

        /// <summary>
        /// Run when strategy will be initialized. For flash only
        /// </summary>
        protected virtual void OnInitialize()
        {
            
        }

        public virtual bool TriggerSuppressed
        {
            get
            {
                return false;
            }
        }

        public void SetController(UIController value)
        {
            _controller = value;
        }

    }
    public abstract class UIControllerStrategyTyped<T> : UIControllerStrategy
        where T : UIController
    {
        public T Controller
        {
            // Throws InvalidCastException when the stored controller is not a T.
            get { return (T)_controller; }
            set { _controller = value; }
        }
    }
    /// <summary>
    /// base triggers. For animation open pop ups
    /// </summary>
    public abstract class UIControllerTriggerAttribute : Attribute
    {
        public delegate void FinishEventDelegate(UIControllerTriggerAttribute triggerAttribute);
        FinishEventDelegate _finish;

        public event FinishEventDelegate Finish
        {
            add{ _finish+=value;}
            remove{ _finish-=value;}
        }

        /// <summary>
        /// Raises Finish only when it has subscribers. Passing the trigger itself lets one handler
        /// tell several triggers apart.
        /// </summary>
        protected void FinishTrigger()
        {
            if (null!=_finish)
                _finish(this);
        }
        public abstract void OnControllerStart(UIController controller);

   }
}
