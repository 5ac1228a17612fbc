/*
 * Plays the end-of-round report animation as a StateCommand and ends with FinishCommand(true).
 * OnStart takes the report screen, game model and game-over flag from args. It hides each answer's
 * tick and points, then staggers the reveal of every answer that has a model. After a delay scaled
 * by the number of shown answers, ApplyScores runs once. On a normal round it shows the time
 * multiplier. It then slides the bottom panel up and counts both scores up. On game over it
 * centres and enlarges the time label with win or lose effects.
 */
using HOB.UI.Game.Components;
using SyroLio.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using HOB.Utills;

namespace HOB.UI.Game.Commands
{
    public class AnimateReportScreenCommand : StateCommand
    {
        public Vector3 ScaleTo = new Vector3(2.5f, 2.5f, 1);
        private bool _toggleDone = false;
        private bool _scoreDone = false;
        private GameReportScreenComponent _reportScreen;
        private GameModel _model;
        private bool _gameOver;

        private float _animationPause = 0.2f;
        private float _animationShowPluses = 0.4f;
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // The args order is fixed: [0] GameReportScreenComponent, [1] GameModel, [2] bool game
            // over; a different order throws an InvalidCastException.
            _reportScreen = (GameReportScreenComponent)args[0];
            _model = (GameModel)args[1];
            _gameOver = (bool)args[2];
            int res = 0;
            
            for (int i = 0; i < _reportScreen.answerElements.Length; i++)
            {
                _reportScreen.answerElements[i].ScorePoints.gameObject.SetActive(false);
                _reportScreen.answerElements[i].ToggleImage.gameObject.SetActive(false);
                // The game over pushed by the server (opponent left) comes without answers.
                if (!_reportScreen.answerElements[i].HasModel)
                    continue;
                // Element i starts its reveal after i × 0.4 s: with five elements the starts fall
                // at 0, 0.4, 0.8, 1.2 and 1.6 s.
                _reportScreen.answerElements[i].Show(i * _animationShowPluses, i);
                // res counts elements whose model has Show set, and that count sets the delay
                // below.
                if (_reportScreen.answerElements[i].Active)
                {
                    res++;
                }
            }
            // Invoke finds OnScoreFinish by its name string, so renaming the method stops the
            // scores without a compile error. With three shown answers the call comes after 3 ×
            // 0.4 = 1.2 s.
            Invoke("OnScoreFinish", res * _animationShowPluses);
        }

        private void OnScoreFinish()
        {
            // The flag keeps ApplyScores from starting twice if OnScoreFinish runs again on this
            // command.
            if(!_scoreDone)
            {
                _scoreDone = true;
                StartCoroutine(ApplyScores());
            }
        }

        /// <summary>
        /// Moves obj 2 world units above its position, or below when flag is true, activates it and
        /// tweens it back to the original y over 0.7 s. Without flag it also pops in scale starting
        /// 0.5 s later.
        /// </summary>
        private void AnimateAvatars(GameObject obj, bool flag = false)
        {
            Vector3 startPos = obj.transform.position;
            obj.transform.position = new Vector3(startPos.x, startPos.y + (!flag ? 2 : -2), startPos.z);
            obj.SetActive(true);
            iTween.MoveTo(obj, iTween.Hash("y", startPos.y, "time", 0.7f));
            if (!flag)
                ScaleObj(obj, 0.5f);
        }

        /// <summary>
        /// Tweens obj to 1.2× over 0.5 s, then starts a second tween back to 1× 0.2 s after the
        /// first began.
        /// </summary>
        private void ScaleObj(GameObject obj, float delay = 0)
        {
            Vector3 scaleTo = new Vector3(1.2f, 1.2f, 1);
            iTween.ScaleTo(obj, iTween.Hash("scale", scaleTo, "time", 0.5f, "delay", delay));
            iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(1,1,1), "time", 0.5f, "delay", delay+0.2f));
        }

        private IEnumerator ApplyScores()
        {
            if (!_gameOver)
            {
                _reportScreen.time.gameObject.SetActive(true);
                // A multiplier below 1 is stored back as 0, so 0.85 shows as "0.00" while 1.5
                // shows as "1.50" with the F2 format.
                if (_model.Multiplier < 1f)
                {
                    _model.Multiplier = 0;
                }
                _reportScreen.time.text = LocalizationUtils.TimeMultiplier + _model.Multiplier.ToString("F2");
                yield return new WaitForSeconds(_animationPause);
            }
  
            AnimateAvatars(_reportScreen.DownPanel, true);
            // Matches the 0.7 s slide in AnimateAvatars, so the scores appear after the panel
            // settles.
            yield return new WaitForSeconds(0.7f);
            _reportScreen.score.gameObject.SetActive(true);
            _reportScreen.score.text = LocalizationUtils.Score + Mathf.Round(_model.PrevScore);
            _reportScreen.opponent.text = LocalizationUtils.OpponentScore + Mathf.Round(_model.PrevOpponentScore);

            // Counts PrevScore toward Score by 50 every 0.1 s and clamps the last step: from 0 to
            // 120 the text shows 50, 100, then 120. If PrevScore starts above Score, the first
            // step clamps it straight down. The values are written into the model, so a later
            // report counts from them.
            while (_model.PrevScore != _model.Score)
            {
                _model.PrevScore += 50;
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.PointsCountUp, 0);
                if (_model.PrevScore > _model.Score)
                {
                    _model.PrevScore = _model.Score;
                }
                _reportScreen.score.text = LocalizationUtils.Score + Mathf.Round(_model.PrevScore);
                yield return new WaitForSeconds(0.1f);
            }

            // A closing count-up effect with argument 1 plays only when the final score is
            // non-zero.
            if (_model.PrevScore != 0)
            {
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.PointsCountUp, 1);
            }

            yield return new WaitForSeconds(_animationPause);
            _reportScreen.opponent.gameObject.SetActive(true);
            // Same count-up for the opponent's score, which starts only after the player's has
            // finished.
            while (_model.PrevOpponentScore != _model.OpponentScore)
            {
                _model.PrevOpponentScore += 50;
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.PointsCountUp, 0);
                if (_model.PrevOpponentScore > _model.OpponentScore)
                {
                    _model.PrevOpponentScore = _model.OpponentScore;
                }
                _reportScreen.opponent.text = LocalizationUtils.OpponentScore + Mathf.Round(_model.PrevOpponentScore);
                yield return new WaitForSeconds(0.1f);
            }
            
            if (_model.PrevOpponentScore != 0)
            {
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.PointsCountUp, 1);
            }
            yield return new WaitForSeconds(_animationPause);

            // Stays false unless the game is over, so ContinueMusic receives false on ordinary
            // rounds.
            bool isMusicEnable = false;
            if (_gameOver)
            {
                // A tie sets neither flag, so no win or lose sound or particles play.
                bool isWin = _model.Score > _model.OpponentScore;
                bool isFail = _model.Score < _model.OpponentScore;

                int x = Screen.width / 2;
                int y = Screen.height / 2;

                Vector3 startPos = _reportScreen.time.transform.position;
                // Converts the screen centre into world space with Camera.main and zeroes z, so
                // the label jumps to the middle of the view.
                Vector3 centerPos = Camera.main.ScreenToWorldPoint(new Vector3(x, y));
                centerPos.z = 0;

                _reportScreen.time.transform.position = centerPos;

                _reportScreen.time.gameObject.SetActive(true);

                // The music setting is read before PauseMusic, so ContinueMusic below can be given
                // it.
                isMusicEnable = MonoSingleton<PrefsManager>.Instance.IsMusicEnabled;

                MonoSingleton<SoundManager>.Instance.PauseMusic();

                if (isWin)
                {
                    MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.Win, -1);
                    _reportScreen.WinParticle.SetActive(true);
                }
                else if (isFail)
                {
                    MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.Lose, -1);
                    _reportScreen.LoseParticle.SetActive(true);
                }
                // The label grows to ScaleTo (2.5×) over 0.8 s, the tween back to 1× starts at 0.5
                // s, and from 0.8 s it moves back to its start position.
                iTween.ScaleTo(_reportScreen.time.gameObject, iTween.Hash("scale", ScaleTo, "time", 0.8, "delay", 0));
                iTween.ScaleTo(_reportScreen.time.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.8, "delay", 0.5));
                iTween.MoveTo(_reportScreen.time.gameObject, iTween.Hash("position", startPos, "time", 0.7, "delay", 0.8));
            }
            
            yield return new WaitForSeconds(0.2f);
            MonoSingleton<SoundManager>.Instance.ContinueMusic(isMusicEnable);
            // Ends the command with a successful result once every step above has run.
            FinishCommand(true);
        }
    }
}
