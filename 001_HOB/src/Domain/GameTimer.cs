/*
 * Tracks a game's remaining time in ticks with a grace period: elapsed time only starts counting
 * once StartTimestamp, set that far into the future, has passed. Pause folds the elapsed time into
 * TimeLeft, Start resumes with a fresh grace period, and Reset aims the timer at an absolute end
 * time.
 */
using System;
using System.Text;

namespace HOB.Domain
{
    public class GameTimer
    {
        public long StartTimestamp { get; private set; }
        public long TimeLeft { get; private set; }
        public long AdditionalTime { get; private set; }
        public bool IsRunning { get; private set; } = false;

        private StringBuilder _sb = new StringBuilder(8);

        /// <summary>
        /// Seconds are converted to ticks, and the timer starts out not running.
        /// </summary>
        public GameTimer(long durationSec, long additionalTimeSec)
        {
            TimeLeft = durationSec * TimeSpan.TicksPerSecond;
            AdditionalTime = additionalTimeSec * TimeSpan.TicksPerSecond;
        }

        public void Reset(long endTime, long additionalTime, bool start = true)
        {
            IsRunning = start;
            // Grace time is taken off the remainder and also delays the start, e.g. an end 100 s
            // away with 10 s grace gives TimeLeft 90 s counted from 10 s on, still ending at
            // endTime.
            TimeLeft = endTime - DateTime.UtcNow.Ticks - additionalTime;
            StartTimestamp = DateTime.UtcNow.Ticks + additionalTime;
        }

        public void Refresh(long timeLeft)
        {
            TimeLeft = timeLeft;
        }

        public void Start()
        {
            IsRunning = true;
            StartTimestamp = DateTime.UtcNow.Ticks + AdditionalTime;
        }

        public void Pause()
        {
            IsRunning = false;
            long delta = DateTime.UtcNow.Ticks - StartTimestamp;

            // During the grace period delta is negative, so nothing is deducted.
            if(delta > 0)
                TimeLeft = Math.Max(0, TimeLeft - delta);
        }

        public long GetTimeLeft()
        {
            // Clamping delta to zero keeps the grace period from adding time back.
            long delta = IsRunning ? Math.Max(0, DateTime.UtcNow.Ticks - StartTimestamp) : 0;
            return Math.Max(0, TimeLeft - delta);
        }

        public bool GetIsFinished()
        {
            return GetTimeLeft() <= 0;
        }

        /// <summary>
        /// Same mm:ss layout as CountDownTimer, with whole hours dropped.
        /// </summary>
        public override string ToString()
        {
            TimeSpan span = new TimeSpan(GetTimeLeft());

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
