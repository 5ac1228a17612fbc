/*
 * Shows one letter in a UI Text, either at once or after a short shuffle. SetLetter with a
 * callback starts RandomizeLetter repeating every 0.06 s. Each tick shows a random pool letter
 * that differs from the target. On the 15th tick it shows the target, runs the callback, plays a
 * grow-then-shrink pulse and stops repeating. Without a callback the target is written directly.
 * Scale plays a grow-in tween, and disabling the object stops its tweens.
 */
namespace HOB.UI.Game.Components
{
    using System;
    using System.Collections.Generic;
    using SyroLio.Core;
    using UnityEngine;
    using UnityEngine.UI;

    public class Letter : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        [SerializeField]
        private float _speed = 1;

        /// <summary>
        /// Pool for the shuffle. The do-while in RandomizeLetter needs at least one entry that
        /// differs from the target, which holds because the pool has 23 distinct letters.
        /// </summary>
        private readonly List<string> _englishLetters = new List<string>
        {
            "A", "B", "C", "D", "R", "E", "F", "G", "H", "I",
            "J", "K", "L", "M", "N", "O", "P", "Q", "S", "T",
            "U", "Y", "Z"
        };

        private Action _doAfterLoad;

        private string _letter;
        private int _counter;

        public void Scale()
        {
            iTween.ScaleFrom(gameObject, new Vector3(0.1f, 0.1f, 0.1f), _speed);
        }

        public void SetLetter(string letter, Action doAfterLoadLetter = null)
        {
            this._letter = letter;
            if (doAfterLoadLetter != null)
            {
                this._doAfterLoad = doAfterLoadLetter;
                InvokeRepeating(nameof(this.RandomizeLetter), 0, 0.06f);
            }
            else
            {
                this._text.text = _letter;
            }

            // Restarting the count means every call with a callback runs a full 15-tick shuffle
            // again.
            this._counter = 0;
        }

        public void RandomizeLetter()
        {
            var letter = string.Empty;
            // Redraws until the shown letter differs from the target, so the real letter only
            // appears on the final tick.
            do
            {
                letter = _englishLetters[UnityEngine.Random.Range(0, this._englishLetters.Count)];
            }
            while (letter == _letter);

            this._counter++;

            SoundManager.Instance.PlayEffect(SoundEffect.LetterCount, 0);

            this._text.text = letter;

            // 15 ticks at 0.06 s give roughly 0.9 s of shuffling before the target is revealed.
            if (this._counter == 15)
            {
                this._text.text = this._letter;
                this._doAfterLoad.SafeInvoke();
                // The second tween starts at 0.5 s, just as this one ends. The result is a grow to
                // 1.8 and a shrink back to 1 over one second.
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.8f, 1.8f, 1f), "time", 0.5f, "delay", 0));
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "delay", 0.5f));
                SoundManager.Instance.PlayEffect(SoundEffect.LetterCount, 1);
                // Stops the repeat so the counter never passes 15 and the revealed letter is not
                // overwritten.
                CancelInvoke(nameof(RandomizeLetter));
            }
        }

        private void OnDisable()
        {
            // Stops any running scale tweens so they do not continue on a disabled object.
            iTween.Stop(gameObject);
        }
    }
}
