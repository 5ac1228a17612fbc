/*
 * State command that counts down the rest of a challenge's wait in a Text as HH:MM, once per
 * minute. It finishes with true when the count reaches zero, or at once if 24 or more whole hours
 * have already passed. Pausing the app or calling CustomTerminate stops the coroutine and finishes
 * with false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.Core;

namespace HOB.UI.MainMenu.Commands
{
    public class ChallengeTimerCommand : StateCommand
    {
        public const float HoursWaiting = 24;
        public double MinutesLeft;
        private float _secondToMinute;
        private IEnumerator _coroutine;
        private Text _timer;

        private double _startTime;

        public ChallengeTimerCommand()
        {
        }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            // Arguments: [0] the Text to write into, [1] the seconds already waited as a double;
            // other types throw an InvalidCastException.
            _timer = (Text) args[0];
            _startTime = (double) args[1];

            int hoursLeft = (int) (_startTime/60/60);
            int minutesLeft = (int) (_startTime/60);
            // Seconds to the next whole minute. For example, with 125 s, minutesLeft is 2 and 125
            // - 120 = 5, so the first tick comes after 55 s.
            _secondToMinute = 60 - ((float) _startTime - minutesLeft*60);

            // True once 24 or more whole hours have passed. MinutesLeft then keeps the minutes
            // within the current hour: 90000 s gives 25 hours and 1500 minutes, so MinutesLeft is
            // 0.
            if (hoursLeft/HoursWaiting >= 1)
            {
                MinutesLeft = minutesLeft - hoursLeft*60;
                FinishCommand(true);
            }
            else
            {
                // The count of minute steps to run; with 125 s, minutesLeft is 2, so Abs(2 - 1441)
                // gives 1439.
                _coroutine = Ticking(Mathf.Abs(minutesLeft - 1441));
                StartCoroutine(_coroutine);
            }
        }

        IEnumerator Ticking(int timeLeft)
        {
            int time = 0;
            // Each pass shows the remaining minutes before waiting: 1439 shows 23:59. Only the
            // first wait is the partial minute; every later wait is 60 s.
            while (time != timeLeft)
            {
                int timeT = timeLeft - time;
                int hours = timeT/60;
                int minutes = timeT - (hours*60);
                _timer.text = (hours <= 9 ? "0" + hours : hours.ToString()) + ":" +
                              (minutes <= 9 ? "0" + minutes : minutes.ToString());

                time++;
                if (_secondToMinute != 0)
                {
                    float wait = _secondToMinute;
                    _secondToMinute = 0;
                    yield return new WaitForSeconds(wait);
                }
                else
                {
                    yield return new WaitForSeconds(60);
                }
            }
            FinishCommand(true);
        }

        /// <summary>
        /// A pause ends the countdown as failed instead of letting it run in the background.
        /// </summary>
        public void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                if (_coroutine != null)
                {
                    StopCoroutine(_coroutine);
                }
                FinishCommand(false);
            }
        }

        public void CustomTerminate()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }

            FinishCommand(false);
        }
    }
}
