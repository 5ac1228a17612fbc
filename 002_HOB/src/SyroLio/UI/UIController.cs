/*
 * Base of the scene and pop-up controllers. Start takes the arguments pushed for this controller,
 * registers it with UIManager and passes them to OnStart; OnDestroy releases resources and
 * unregisters it.
 */
using SyroLio.Core;

namespace SyroLio.UI
{
    public abstract class UIController : MGMonoBehaviour
    {
        protected override void Start()
        {
            base.Start();
            var args = UIManager.PollArgs(this);
            UIManager.RegisterController(this);
            OnStart(args);
        }

        protected virtual void OnStart(object[] args)
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            UIManager.UnregisterController();
        }
    }
}
