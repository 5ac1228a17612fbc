/*
 * Runs one timed answer turn as a state command. The caller passes the starting seconds, and a
 * coroutine counts them down once per second onto the on-screen timer. When time runs out or the
 * stop button is pressed, CalculateScore reads the four category inputs into PerformedTurn and
 * completes the command. If the connection is down, completion is deferred until the reconnect
 * succeeds. Pause and focus callbacks take time spent away from the remaining seconds, since the
 * coroutine does not tick while the app is suspended.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using HOB.Net;
using HOB.Net.Messages.GameChallange;
using HOB.Net.Messages.Move;
using HOB.UI.MainMenu;
using HOB.Utills;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;



namespace HOB.UI.Game.States
{
    public class GameTurnCommand : GameState
    {
        /// <summary>
        /// Remaining seconds; it can go below zero after a long pause and is clamped to 0 only when
        /// the turn is submitted.
        /// </summary>
        private int _secondsRemaining = 60;
        /// <summary>
        /// Guards CalculateScore so the stop button and the timeout cannot submit the same turn
        /// twice.
        /// </summary>
        private bool _isRoundStoped = false;
        /// <summary>
        /// True while the countdown runs; the SecondsLeft setter only refreshes the timer view
        /// while this is set.
        /// </summary>
        private bool _isRoundStarted = false;

        /// <summary>
        /// Filled by CalculateScore; callers read it from the finished command.
        /// </summary>
        public MoveInfo PerformedTurn;

        private DateTime _lastMinimize;

        private Coroutine _roundCoroutine;

        public int SecondsLeft
        {
            get { return _secondsRemaining; }
            // After CalculateScore clears _isRoundStarted, later writes such as the clamp to 0 no
            // longer reach the view.
            set
            {
                _secondsRemaining = value;

                if (_isRoundStarted)
                {
                    View.GameScreenComponent.timer.Value = _secondsRemaining;
                }
            }
        }

        /// <summary>
        /// args[0] must be the starting seconds as an int.
        /// </summary>
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            _secondsRemaining = (int)args[0];

            _isRoundStoped = false;
            _isRoundStarted = false;
            // Starts the countdown coroutine; OnEnter does nothing if a round is already running.
            OnEnter();

            _lastMinimize = DateTime.Now;

            View.GameScreenComponent.timer.Value = SecondsLeft;
            View.GameScreenComponent.stopButton.onClick.AddListener(OnStop);
        }
        /// <summary>
        /// Set on the first seen disconnect and never cleared here, so Update only starts one
        /// reconnect.
        /// </summary>
        private bool _isDisconnect;
        /// <summary>
        /// Marks a turn that is ready to submit and waiting for the reconnect to finish.
        /// </summary>
        private bool _finish;
        private bool _goToPause;


        private void OnApplicationPause(bool isGamePause)
        {
            if (isGamePause)
            {
                _goToPause = true;
                _lastMinimize = DateTime.Now;
            }
        }

        private void OnApplicationFocus(bool isGameFocus)
        {
            if (isGameFocus && _goToPause)
            {
                GoToMaximize();
            }
        }

        /// <summary>
        /// Takes away the whole seconds spent in the background. For example, 40 left and 15.7 s
        /// away gives 40 - 15 = 25; with 3 left and 10 s away, the value becomes -7, the loop in
        /// StartRound ends, and CalculateScore clamps it to 0.
        /// </summary>
        public void GoToMaximize()
        {
            _goToPause = false;
            SecondsLeft -= (int)(DateTime.Now - _lastMinimize).TotalSeconds;
            _lastMinimize = DateTime.Now;
        }

        private void OnEnter()
        {
            if (!_isRoundStarted)
            {
                _isRoundStarted = true;
                _roundCoroutine = StartCoroutine(StartRound());
            }
        }

        private void OnStop()
        {
			SoundManager.Instance.PlayMusic (MusicTheme.MenuSound);
            View.GameScreenComponent.stopButton.interactable = false;
            if (_roundCoroutine != null)
            {
                // Stops the countdown so it cannot call CalculateScore a second time when it
                // reaches zero.
                StopCoroutine(_roundCoroutine);
            }
            CalculateScore();
        }

        IEnumerator StartRound()
        {
            // The loop also ends at once if a pause already pushed SecondsLeft to zero or below.
            while (SecondsLeft > 0)
            {
                SecondsLeft--;

                if (_isRoundStarted)
                {
                    View.GameScreenComponent.timer.Value = SecondsLeft;
                }
                yield return new WaitForSeconds(1);
            }

            if (_isRoundStarted)
            {
                View.GameScreenComponent.timer.Value = SecondsLeft;
            }

            View.GameScreenComponent.stopButton.interactable = false;
            CalculateScore();
        }

        private void CalculateScore()
        {
            if (!_isRoundStoped)
            {
                _isRoundStarted = false;
                _isRoundStoped = true;
                if (SecondsLeft < 0)
                {
                    SecondsLeft = 0;
                }
                // Collapses runs of two or more spaces into one after lowercasing and trimming, so
                // "  New   York " becomes "new york".
                var reg = new Regex("[ ]{2,}", RegexOptions.None);
                PerformedTurn = new MoveInfo
                {
                    Country = reg.Replace(View.GameScreenComponent.categories[0].Input.text.ToLower().Trim(), " "),
                    City = reg.Replace(View.GameScreenComponent.categories[1].Input.text.ToLower().Trim(), " "),
                    Fruit =
                        reg.Replace(View.GameScreenComponent.categories[2].Input.text.ToLower().Trim(), " "),
                    Animal =
                        reg.Replace(View.GameScreenComponent.categories[3].Input.text.ToLower().Trim(), " "),
                    TimeLeft = SecondsLeft
                };
                
                Debug.Log(PerformedTurn.Country + "    " + PerformedTurn.City + "    " + PerformedTurn.Fruit + "    " + PerformedTurn.Animal);

                // When offline the turn is kept and submitted from OnConnect after reconnecting.
                if (MonoSingleton<HobApp>.Instance.IsConnected)
                {

                    FinishCommand(true);
                }
                else
                {
                    _finish = true;
                    MonoSingleton<HobApp>.Instance.Connect().AddResponder(new Responder<StateCommand>(OnConnect, OnError));
                }

            }
        }



        protected override void Update()
        {
            base.Update();

            // Polled every frame so that a lost connection during the turn starts a reconnect
            // before the turn is submitted.
            if (MonoSingleton<HobApp>.Instance.Peer.PeerState == ExitGames.Client.Photon.PeerStateValue.Disconnected)
            {
                if (!_isDisconnect)
                {
                    _isDisconnect = true;
                    Debug.Log("was disconnected");
                    MonoSingleton<HobApp>.Instance.Connect().AddResponder(new Responder<StateCommand>(OnConnect, OnError));
                }
            }

        }

        private void OnError(StateCommand obj)
        {
            // A failed reconnect abandons the match and returns to the main menu.
            Controller.LoadScene<MainMenuSceneController>();
        }

        private void OnConnect(StateCommand obj)
        {
            Debug.Log("reconnect");
            // This only submits if the turn has already ended; a reconnect in the middle of a turn
            // just lets the countdown continue.
            if (_finish)
            {
                
                FinishCommand(true);
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            // Removes the listener added in OnStart so that a later turn does not run OnStop
            // twice.
            View.GameScreenComponent.stopButton.onClick.RemoveListener(OnStop);
        }
    }
}
