/*
 * Animates a slider that splits the bar between two players' scores. Setting Value stops any
 * running tween on the object and tweens from the last displayed value to the new one over one
 * second. Each tween step goes through UpdateValue, which writes the slider and _currentValue, so
 * a later change starts from wherever the previous animation stopped.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.Game.Components
{
    public class PlayersProgress : MGComponent
    {
        private float _value;
        /// <summary>
        /// whole progress
        /// </summary>
        [SerializeField]
        private float _max;

        private float _currentValue = 0.5f;

        [SerializeField]
        private Slider _slider;

        public float Max
        {
            set
            {
                this._slider.maxValue = value;
            }
        }

        public float Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                iTween.Stop(gameObject);
                // iTween calls "UpdateValue" by name, so renaming that method breaks the animation
                // without a compile error.
                iTween.ValueTo(gameObject, iTween.Hash("from", _currentValue, "to", _value, "onupdate", "UpdateValue", "easeType", iTween.EaseType.easeInOutSine, "time", 1.0f));
            }

        }
        private void UpdateValue(float value)
        {
            _currentValue = value;
            _slider.value = value;
        }
    }
}
