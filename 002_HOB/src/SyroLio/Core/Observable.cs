/*
 * A model that notifies its observers synchronously. Observers are not serialised.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyroLio.Core
{
    public interface IObserver
    {
        void OnObjectChanged(Observable o);
    }

    [Serializable]
    public class Observable
    {
        /// <summary>
        /// Created on the first AddObserver and null after deserialization, so each method checks
        /// for null.
        /// </summary>
        [NonSerialized]
        private List<IObserver> _observers;

        public Observable()
        {
        }

        /// <summary>
        /// Serialization constructor that ignores its arguments; observers start empty and must be
        /// added again.
        /// </summary>
        public Observable(SerializationInfo info, StreamingContext context)
        {
        }

        public void AddObserver(IObserver observer)
        {
            if (_observers == null)
                _observers = new List<IObserver>();
            // Duplicates are skipped, so an observer is called once per change however often it is
            // added.
            if (!_observers.Contains(observer))
                _observers.Add(observer);
        }

        public void RemoveObserver(IObserver observer)
        {
            if (_observers != null)
                _observers.Remove(observer);
        }

        public void SetChanged()
        {
            if (_observers == null)
                return;
            // Notifies a snapshot, so observers may add or remove others during the pass; one
            // removed mid-pass is still called this time.
            foreach (var observer in _observers.ToArray())
                observer.OnObjectChanged(this);
        }

        public void SetChangedAndCommit()
        {
            SetChanged();
        }
    }
}
