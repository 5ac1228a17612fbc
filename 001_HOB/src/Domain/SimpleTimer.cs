using System;

namespace HOB.Domain
{
    public class SimpleTimer
    {
        // starting time (in ticks) for timer per move for player
        public long TimeLeft { get; private set; }
        // sum of timeLeft and addTimeForMove for timer per move
        public long TotalTimeLeftForTurn { get { return TimeLeft + AdditionalTimePerTurn; } }
        // start time (in ticks) of current turn
        public long TurnStartTime { get; private set; }
        // time (in ticks) that player can waste once  after initializing turn start status
        public long AdditionalTimePerTurn { get; private set; }
        public bool IsRunning { get; private set; }

        public SimpleTimer(int timeLeftSec, int additionalTimePerTurn)
        {
            TimeLeft = timeLeftSec * TimeSpan.TicksPerSecond;
            AdditionalTimePerTurn = additionalTimePerTurn * TimeSpan.TicksPerSecond;
        }

        /// <summary>
        ///  Обеспечиваем что в начале хода у пользователя будет всегда k+i добавочного времени
        /// </summary>
        public void Start()
        {
            IsRunning = true;
            TurnStartTime = DateTime.UtcNow.Ticks;
        }

        /// <summary>
        ///  Стоп чтоб расчитать сколько потрачено на последний ход
        /// </summary>
        public void Stop(long turnEndTime)
        {
            IsRunning = false;
            // remains of the fixed time per move minus dynamic bonus for move
            long delta = turnEndTime - TurnStartTime - AdditionalTimePerTurn;

            if (delta > 0)
                TimeLeft = Math.Max(0, TimeLeft - delta);
        }

        public void AddTime(int seconds)
        {
            TimeLeft += (seconds * TimeSpan.TicksPerSecond);
        }

        public void SetTime(int seconds)
        {
            TimeLeft = seconds * TimeSpan.TicksPerSecond;
        }

        public void SetTimeTicks(long ticks)
        {
            TimeLeft = ticks;
        }

        /// <summary>
        /// Возвращает количество еще не потраченного времени в данном ходу
        /// Актуально при старте таймера времени хода, возвратит дополнительное время для хода. 
        /// Для вывода в интерфейс использовать.
        /// </summary>
        public long GetDynamicTimeLeft(bool totalTime)
        {
            long time = totalTime ? TotalTimeLeftForTurn : TimeLeft;
            if (!IsRunning)
                return time; // Time left on timer

            long delta = Math.Max(0, DateTime.UtcNow.Ticks - TurnStartTime);
            return Math.Max(0, time - delta);
        }

        /// <summary>
        /// Возвращает количество еще не потраченного ДОПОЛНИТЕЛЬНОГО времени в данном ходу
        /// Актуально при старте таймера времени хода, возвратит дополнительное время для хода
        /// </summary>
        public long GetAdditionalTimeLeft()
        {
            if (!IsRunning)
                return AdditionalTimePerTurn;

            long delta = Math.Max(0, DateTime.UtcNow.Ticks - TurnStartTime);
            return Math.Max(0, AdditionalTimePerTurn - delta);
        }
    }
}
