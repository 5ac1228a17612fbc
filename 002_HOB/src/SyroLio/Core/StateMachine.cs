/*
 * Runs commands as components on the container's GameObject. ApplyState replaces the current
 * state (an unfinished one is faulted) and raises Changed; Execute runs a command alongside,
 * released when it finishes. The constructor only stores the container.
 */
using System;

namespace SyroLio.Core
{
    public interface IStateMachineContainer
    {
        void Next(StateCommand previousState);

        UnityEngine.GameObject GameObject { get; }
    }

    public class StateMachine
    {
        private readonly IStateMachineContainer _container;

        public StateMachine(IStateMachineContainer container)
        {
            _container = container;
        }

        public event Action<StateMachine> Changed;

        public StateCommand State { get; private set; }

        public T ApplyState<T>(params object[] args) where T : StateCommand, new()
        {
            var previous = State;
            State = null;
            if (previous != null)
                previous.Replace();
            var state = _container.GameObject.AddComponent<T>();
            State = state;
            if (Changed != null)
                Changed(this);
            state.Begin(args, false);
            return state;
        }

        public T Execute<T>(params object[] args) where T : StateCommand, new()
        {
            var command = _container.GameObject.AddComponent<T>();
            command.Begin(args, true);
            return command;
        }
    }
}
