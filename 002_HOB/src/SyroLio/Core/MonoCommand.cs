/*
 * Commands are components. Execute hosts one on its own kept-alive GameObject, ExecuteOn on the
 * given one; both start it at once (OnStart gets the arguments, never null) and release it when it
 * finishes. FinishCommand sets FinishedWithSuccess, fires the token's result or fault responders
 * once, in order, and releases an executed command: OnReleaseResources, then Destroy.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public abstract class MonoCommand : MGMonoBehaviour
    {
        private bool _isExecuted;
        private bool _ownsHost;

        public static T Execute<T>(params object[] args) where T : MonoCommand
        {
            var host = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(host);
            var command = host.AddComponent<T>();
            command._ownsHost = true;
            command.Begin(args, true);
            return command;
        }

        public static T ExecuteOn<T>(GameObject host, object[] args) where T : StateCommand, new()
        {
            var command = host.AddComponent<T>();
            command.Begin(args, true);
            return command;
        }

        internal abstract void Begin(object[] args, bool isExecuted);

        internal void SetExecuted(bool isExecuted)
        {
            _isExecuted = isExecuted;
        }

        internal void ReleaseIfExecuted()
        {
            if (_isExecuted)
                Release();
        }

        internal void Release()
        {
            ReleaseResources();
            if (_ownsHost)
                Destroy(gameObject);
            else
                Destroy(this);
        }
    }

    public abstract class MonoCommand<TSelf> : MonoCommand where TSelf : MonoCommand<TSelf>
    {
        private bool _isFinished;

        public AsyncToken<TSelf> AsyncToken { get; private set; }

        public bool FinishedWithSuccess { get; private set; }

        internal override void Begin(object[] args, bool isExecuted)
        {
            SetExecuted(isExecuted);
            AsyncToken = new AsyncToken<TSelf>((TSelf)this);
            OnStart(args ?? new object[0]);
        }

        protected virtual void OnStart(object[] args)
        {
        }

        protected void FinishCommand()
        {
            FinishCommand(true);
        }

        protected void FinishCommand(bool success)
        {
            if (_isFinished)
                return;
            _isFinished = true;
            FinishedWithSuccess = success;
            if (success)
                AsyncToken.FireResponse();
            else
                AsyncToken.FireFault();
            ReleaseIfExecuted();
        }

        internal void Replace()
        {
            if (!_isFinished)
            {
                _isFinished = true;
                AsyncToken.FireFault();
            }
            Release();
        }
    }

    public class StateCommand : MonoCommand<StateCommand>
    {
    }
}
