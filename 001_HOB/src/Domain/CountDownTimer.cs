/*
 * Counts down to an absolute UTC tick deadline set by Reset, can freeze the remaining time with
 * Stop, and renders what is left as mm:ss.
 */
using System;
using System.Text;

namespace HOB.Domain
{
    public class CountDownTimer
    {
        public bool IsFinished => GetTimeLeft() == 0;

        private long _endTime;
        private long _stopTime;

        private bool _isStopped = false;

        private StringBuilder _sb = new StringBuilder(8);

        public CountDownTimer()
        {
        }

        /// <summary>
        /// endTime is an absolute DateTime.UtcNow tick value, and resetting also resumes a stopped
        /// timer.
        /// </summary>
        public void Reset(long endTime)
        {
            _endTime = endTime;
            _isStopped = false;
        }

        public void Stop()
        {
            _isStopped = true;
            _stopTime = DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// While stopped, the remainder is measured from the stop moment so it stays frozen, and it
        /// never goes below zero.
        /// </summary>
        public long GetTimeLeft()
        {
            if (_isStopped)
                return Math.Max(0, _endTime - _stopTime);
            else
                return Math.Max(0, _endTime - DateTime.UtcNow.Ticks);
        }

        public override string ToString()
        {
            TimeSpan span = new TimeSpan(GetTimeLeft());

            // Reuses one builder, and TimeSpan.Minutes drops whole hours, so 3725 s left shows
            // 02:05.
            _sb.Length = 0;
            _sb.Append(span.Minutes / 10);
            _sb.Append(span.Minutes % 10);
            _sb.Append(':');
            _sb.Append(span.Seconds / 10);
            _sb.Append(span.Seconds % 10);
            return _sb.ToString();
        }
    }
}
