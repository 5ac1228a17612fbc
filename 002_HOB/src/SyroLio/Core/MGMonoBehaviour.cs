/*
 * Base of the framework's behaviours. Update drives the timer of ScheduleUpdate, so every override
 * calls base.Update(). OnReleaseResources runs once: on release or, at the latest, in OnDestroy.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public abstract class MGMonoBehaviour : MonoBehaviour
    {
        private float _interval;
        private float _elapsed;
        private bool _isScheduled;
        private bool _isRepeated;
        private bool _isReleased;

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
            if (!_isScheduled)
                return;
            // Counts scaled frame time. For example, an interval of 0.5 with 0.2-second frames
            // fires on the third frame at 0.6, and the reset drops the extra 0.1.
            _elapsed += Time.deltaTime;
            if (_elapsed < _interval)
                return;
            _elapsed = 0;
            // A one-shot schedule is cleared before the callback, so the callback may call
            // ScheduleUpdate again to start a new countdown.
            _isScheduled = _isRepeated;
            OnScheduledUpdate();
        }

        protected virtual void OnDestroy()
        {
            ReleaseResources();
        }

        protected virtual void OnReleaseResources()
        {
        }

        protected virtual void OnScheduledUpdate()
        {
        }

        protected void ScheduleUpdate(float intervalSec, bool repeat)
        {
            // Restarts the countdown from zero; an interval of zero or less fires on every Update.
            _interval = intervalSec;
            _isRepeated = repeat;
            _elapsed = 0;
            _isScheduled = true;
        }

        protected void UnscheduleUpdate()
        {
            _isScheduled = false;
        }

        internal void ReleaseResources()
        {
            // Stops a second run when release came before OnDestroy; release also ends any
            // schedule.
            if (_isReleased)
                return;
            _isReleased = true;
            _isScheduled = false;
            OnReleaseResources();
        }
    }
}
