/*
 * Shows the remaining round time as a slider whose look changes by band. Each Value set clamps
 * negatives to 0 and then runs UpdateSlider. Above 30 the number text shows with the full color.
 * Above 15 up to 30 the text is hidden and the half color is used. At 15 or below the end color is
 * used, the device vibrates, a timer sound plays on every second update, and a color ping-pong
 * starts once. OnStart resets the color and the blink state.
 */
using HOB.Utills;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.Core;

namespace HOB.UI.Game.Components
{
    public class TimerComponent : MGComponent
    {
        [SerializeField]
        private Slider _timerSlider;

        [SerializeField]
        private Color _fullColor;

        [SerializeField]
        private Color _halfColor;

        [SerializeField]
        private Color _endColor;

        [SerializeField]
        private Image _sliderImage;

        [SerializeField]
        private Text _timer;

        private float _value;

        private bool _blinking;
        private int _counter;
        private int _soundCounter;

        public float Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
                if (this._value < 0)
                {
                    this._value = 0;
                }
                this.UpdateSlider(this._value);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            _sliderImage.color = _fullColor;
            _sliderImage.StopAllCoroutines();
            _blinking = false;
            // Resetting the counter lets VibrateFiveTimes count five calls again in the next
            // round.
            _counter = 0;
        }

        private void UpdateSlider(float value)
        {
            // This is an exact float match, so the five-vibration burst starts only when the value
            // is set to exactly 30. A value such as 29.9 skips it.
            if (value == 30)
            {
                InvokeRepeating(nameof(VibrateFiveTimes), 0, 0.2f); //vibroItself
            }

            if (value > 30)
            {
                if (!_timer.gameObject.activeSelf)
                {
                    _timer.gameObject.SetActive(true);
                }
                _sliderImage.color = this._fullColor;
            }
            else if (value > 15)
            {
                if (_timer.gameObject.activeSelf)
                {
                    _timer.gameObject.SetActive(false);
                }
                _sliderImage.color = this._halfColor;
            }

            else
            {
                if (_timer.gameObject.activeSelf)
                {
                    _timer.gameObject.SetActive(false);
                }

                VibrateOn();
                // _soundCounter alternates between 0 and 1, and the sound plays when it is 0.
                // Starting from 0, the 1st, 3rd and 5th low-band updates play it.
                if (_soundCounter %2 == 0)
                {
                    _soundCounter = 1;
                    SoundManager.Instance.PlayEffect(SoundEffect.Timer);
                }
                else
                {
                    _soundCounter = 0;
                }

                // The flag ensures the ping-pong starts only once per round. OnStart clears the
                // flag and stops coroutines on the image.
                if (!_blinking)
                {
                    _blinking = true;
                    _sliderImage.PingPongColor(0.4f, 1, 2.5f);
                }
                _sliderImage.color = this._endColor;
            }

            _timerSlider.value = value;
            // The raw float is printed, so 29.5 shows as "29.5".
            _timer.text = value.ToString();
        }

        public void VibrateOn() // vibrates when vibration is enabled
        {
            if (MonoSingleton<PrefsManager>.Instance.IsVibrationEnabled)
            {
                Handheld.Vibrate();
            }
        }

        public void VibrateFiveTimes() //vibrates 5 times
        {
            _counter++;

            VibrateOn();

            if (_counter == 5)
            {
                // CancelInvoke with no arguments cancels every pending invoke on this component.
                // It fires when the count since OnStart reaches exactly 5.
                CancelInvoke();
            }
        }
    }
}
