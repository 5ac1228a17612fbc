/*
 * A singleton controller that owns the app's StateMachine and its AppModel. The constructor
 * creates a default model and subscribes to state changes. OnStart later replaces that model, so
 * until then AppModel.CurrentModelInstance returns defaults.
 */
namespace HOB
{
    using UnityEngine;
    using SyroLio.Core;
    using SyroLio.Data;

    public class AppController : MonoSingleton<AppController>, IObserver, IStateMachineContainer
    {
        public StateMachine StateMachine { get; private set; }
        public AppModel Model;

        public AppController()
        {
            StateMachine = new StateMachine(this);
            Model = new AppModel();
            StateMachine.Changed += OnStateChanged;
        }

        public void OnObjectChanged(Observable observable)
        {
        }

        public void Next(StateCommand previousState)
        {
        }

        public GameObject GameObject
        {
            get
            {
                return this.gameObject;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Loads the model as JSON from documents storage under AppModel.FILE_NAME, which is
            // the same name AppModel.Save writes to.
            Model = Config<AppModel, SyroLio.Data.Serialization.JSonSerializationPolicy>.Load(StorageType.Documents, AppModel.FILE_NAME);
        }
        private void OnStateChanged(StateMachine stateMachine)
        {
        }
    }
}
