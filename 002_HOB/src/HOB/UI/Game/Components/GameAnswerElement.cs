/*
 * Shows one Answer: its category, its text with a capital first letter, and a correct or wrong
 * sprite with "+points". OnModelChanged fills the texts and sets visibility from the model's Show
 * flag. The report animation calls Show later to reveal the tick and points with a sound and a
 * scale pop, staggered by the delay it passes.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using System.Collections;
using SyroLio.Core;

namespace HOB.UI.Game.Components
{
    public class GameAnswerElement : MGComponentWithModel<Answer>
    {
        [SerializeField]
        private Text _category;
        [SerializeField]
        private Text _answer;
        public Image ToggleImage;
        public Text ScorePoints;
        [SerializeField]
        private Sprite _correctImage;

        [SerializeField]
        private Sprite _wrongImage;

        public Vector3 ScaleTo = new Vector3(1.5f, 1.5f, 1);

        protected override void OnModelChanged(Answer model)
        {
            // When Show is false the points text is emptied and both indicators stay hidden.
            ScorePoints.text = "+" + model.Points;
            if(!model.Show)
            {
                ScorePoints.text = string.Empty;
            }
            ToggleImage.sprite = !model.isCorrect ? _wrongImage : _correctImage;
            ToggleImage.gameObject.SetActive(model.Show);
            ScorePoints.gameObject.SetActive(model.Show);
            _category.text = Utills.EnumUtils.ToText(model.category);
            _answer.text = FirstLetterToUpperCase(model.value);
        }

        /// <summary>
        /// Upper-cases only the first character: "paris" becomes "Paris"; null or empty returns an
        /// empty string.
        /// </summary>
        public string FirstLetterToUpperCase(string s)
        {
            if (string.IsNullOrEmpty(s))
                return string.Empty;
            char[] a = s.ToCharArray();
            a[0] = char.ToUpper(a[0]);
            return new string(a);
        }

        /// <summary>
        /// Reads Model.Show, so a model must be set before this is used.
        /// </summary>
        public bool Active
        {
            get
            {
                return Model.Show;
            }
        }

        public void Show(float time, int index)
        {
            StartCoroutine(ShowRoutine(time, index));
        }

        private IEnumerator ShowRoutine(float time, int index)
        {
            // A correct answer plays WinStep with the element's index and a wrong one plays
            // LoseStep; the sound plays even when Show is false.
            yield return new WaitForSeconds(time);
            if(Model.isCorrect)
            {
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WinStep, index);
            }
            else
            {
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.LoseStep, -1);
            }
            ToggleImage.gameObject.SetActive(Model.Show);
            ScorePoints.gameObject.SetActive(Model.Show);
            Animate(ToggleImage.gameObject);
            Animate(ScorePoints.gameObject);
        }

        /// <summary>
        /// Scales to ScaleTo (1.5×) over 0.75 s, with the tween back to 1× starting 0.4 s in.
        /// </summary>
        private void Animate(GameObject go)
        {
            iTween.ScaleTo(go, iTween.Hash("scale", ScaleTo, "time", 0.75, "delay", 0));
            iTween.ScaleTo(go, iTween.Hash("scale", Vector3.one, "time", 0.75, "delay", 0.4));
        }
    }
}
