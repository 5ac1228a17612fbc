/*
 * Animates the round progress screen as a StateCommand. OnStart records whether the victory reason
 * was visible, then hides it, the score back, the progress items and both buttons. It also slides
 * both player frames in from above. The AnimateProgresses coroutine reveals the progress items one
 * by one and pops the score back. It shows the victory reason only if it was visible before,
 * slides the buttons up from below and then finishes the command.
 */
using System.Collections;
using UnityEngine;
using HOB.UI.Game.Components;
using UnityEngine.Advertisements;
using SyroLio.Core;
using System.Collections.Generic;

namespace HOB.UI.Game.Commands
{
    public sealed class AnimateStartScreenCommand : StateCommand
    {
        private RoundProgressScreen _roundProgress;
        private bool _endRound;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _roundProgress = (RoundProgressScreen)args[0];
            // Must be read before the next line hides it; afterwards isActiveAndEnabled would be
            // false and the victory reason would never reappear.
            _endRound = _roundProgress.VictoryReasone.isActiveAndEnabled;
            _roundProgress.VictoryReasone.gameObject.SetActive(false);
            _roundProgress.ScoreBack.gameObject.SetActive(false);
            AnimateAvatars(_roundProgress.PlayerFrame.gameObject);
            AnimateAvatars(_roundProgress.OpponentFrame.gameObject);
            for (int i = 0; i < _roundProgress.Progreses.Length; i++)
            {
                _roundProgress.Progreses[i].gameObject.SetActive(false);
            }
            _roundProgress.HomeButton.gameObject.SetActive(false);
            _roundProgress.Next.gameObject.SetActive(false);

            StartCoroutine(AnimateProgresses());
        }

        /// <summary>
        /// Timeline with three progress items and no victory reason: a 1 s wait, items at 1.0, 1.2
        /// and 1.4 s, score back at 1.8 s, buttons at 2.3 s, finish at 3.0 s. A victory reason adds
        /// 0.7 s.
        /// </summary>
        private IEnumerator AnimateProgresses()
        {
           yield return new WaitForSeconds(1f);
           for (int i = 0; i < _roundProgress.Progreses.Length; i++)
            {
                _roundProgress.Progreses[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(0.2f);
            _roundProgress.ScoreBack.gameObject.SetActive(true);
            ScaleObj(_roundProgress.ScoreBack.gameObject);
            if(_endRound)
            {
                yield return new WaitForSeconds(0.7f);
                _roundProgress.VictoryReasone.gameObject.SetActive(true);
                ScaleObj(_roundProgress.VictoryReasone.gameObject);
            }
            
            yield return new WaitForSeconds(0.5f);
            AnimateAvatars(_roundProgress.HomeButton.gameObject, true);
            AnimateAvatars(_roundProgress.Next.gameObject, true);
            yield return new WaitForSeconds(0.7f);
            FinishCommand(true);
        }

        /// <summary>
        /// flag true starts the object 2 units lower and skips the scale pop; flag false starts 2
        /// units higher and pops after 0.5 s.
        /// </summary>
        private void AnimateAvatars(GameObject obj, bool flag = false)
        {
            Vector3 startPos = obj.transform.position;
            obj.transform.position = new Vector3(startPos.x, startPos.y + (!flag ? 2 : -2), startPos.z);
            obj.SetActive(true);
            iTween.MoveTo(obj, iTween.Hash("y", startPos.y, "time", 0.7f));
            if(!flag)
                ScaleObj(obj, 0.5f);
        }

        /// <summary>
        /// Tweens to 1.2× over 0.5 s, and the tween back to 1× starts 0.2 s after the first.
        /// </summary>
        private void ScaleObj(GameObject obj, float delay = 0)
        {
            Vector3 scaleTo = new Vector3(1.2f, 1.2f, 1);
            iTween.ScaleTo(obj, iTween.Hash("scale", scaleTo, "time", 0.5f, "delay", delay));
            iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "delay", delay + 0.2f));
        }

        private void OnAdsShow(ShowResult obj)
        {
        }
    }
}
