/*
 * AsyncToken calls its responders' result or fault callbacks with the target, in the order they
 * were added; a responder added after the token fired is called at once. The one-argument
 * Responder handles success only.
 */
using System;
using System.Collections.Generic;

namespace SyroLio.Core
{
    public class AsyncToken<T>
    {
        private readonly T _target;
        private readonly List<Responder<T>> _responders = new List<Responder<T>>();
        private bool _isFired;
        /// <summary>
        /// Outcome of the last fire, replayed to responders added afterwards.
        /// </summary>
        private bool _isSuccess;

        public AsyncToken(T target)
        {
            _target = target;
        }

        public void AddResponder(Responder<T> responder)
        {
            if (_isFired)
                responder.Invoke(_isSuccess, _target);
            else
                _responders.Add(responder);
        }

        public void FireResponse()
        {
            Fire(true);
        }

        public void FireFault()
        {
            Fire(false);
        }

        private void Fire(bool success)
        {
            // The fired flag is set before the callbacks run, so a responder added from inside a
            // callback is invoked at once instead of being queued.
            _isFired = true;
            _isSuccess = success;
            // Invokes a snapshot and clears the list, so a second fire reaches none of the earlier
            // responders and only changes what later ones see.
            var responders = _responders.ToArray();
            _responders.Clear();
            foreach (var responder in responders)
                responder.Invoke(success, _target);
        }
    }

    /// <summary>
    /// Re-exposes a StateCommand's token under the command's own type. When the command's token
    /// fires, this one fires the same outcome with the command as target.
    /// </summary>
    public class AsyncTokenAdapter<TSource, TTarget> : AsyncToken<TTarget>
        where TSource : StateCommand
        where TTarget : TSource
    {
        public AsyncTokenAdapter(TTarget command)
            : base(command)
        {
            // The command must already have begun, because its AsyncToken is created in Begin. If
            // that token has already fired, this one fires here, in the constructor.
            command.AsyncToken.AddResponder(new Responder<StateCommand>(c => FireResponse(), c => FireFault()));
        }
    }

    public class Responder<T>
    {
        private readonly Action<T> _result;
        private readonly Action<T> _fault;

        public Responder(Action<T> result)
            : this(result, null)
        {
        }

        public Responder(Action<T> result, Action<T> fault)
        {
            _result = result;
            _fault = fault;
        }

        internal void Invoke(bool success, T target)
        {
            var callback = success ? _result : _fault;
            if (callback != null)
                callback(target);
        }
    }
}
