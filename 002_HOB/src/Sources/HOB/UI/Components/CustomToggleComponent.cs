/*
 * Animated on/off switch built on a Slider. A pointer press tweens the slider toward its other
 * end; iTween calls UpdateValue by name on each step and Complete by name at the end, so these
 * private methods must keep their names. Complete recolors the border and fill and raises
 * OnChange. Set jumps straight to a state and recolors, but raises no event.
 */
namespace Sources.HOB.UI.Components
{
    using System;
    using SyroLio.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.Events;
    using UnityEngine.UI;

    [RequireComponent(typeof(Slider))]
    public class CustomToggleComponent : MGComponent, IPointerDownHandler
    {
        [SerializeField]
        Slider _toggle;

        float _currentValue;
        float _minValue;
        float _maxValue = 1;

        [SerializeField]
        Image _imageBorder;

        [SerializeField]
        Color _enableBorderColor = Color.green;
        [SerializeField]
        Color _disableBorderColor = Color.red;

        [SerializeField]
        Image _image;

        [SerializeField]
        Color _enableColor = Color.green;
        [SerializeField]
        Color _disableColor = Color.red;

        public float AnimationTime = 1;
        protected override void OnStart()
        {
            base.OnStart();

            UpdateColor();
        }
        public void UpdateColor()
        {
            if (_imageBorder != null)
                _imageBorder.color = IsOn ? _enableBorderColor : _disableBorderColor;

            if (_image != null)
                _image.color = IsOn ? _enableColor : _disableColor;
        }

        public bool IsOn
        {
            get
            {
                // The switch is on only at the exact maximum, so any value in the middle of an
                // animation counts as off.
                return _toggle.value == _toggle.maxValue;
            }
        }

        public event Action<bool> OnChange;

        public void Set(bool isenabled)
        {
            if (isenabled)
            {
                _toggle.value = _toggle.maxValue;
            }

            else
            {
                _toggle.value = 0;
            }

            UpdateColor();
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            iTween.Stop(gameObject);
            _currentValue = _toggle.value;
            // The tween runs between fixed ends 0 and 1. A press during an animation stops the old
            // tween, so its Complete never fires, and starts from the current value: at 0.6 on the
            // way to off, IsOn is false, so the new target is 1.
            var target = _minValue;
            if (!IsOn)
                target = _maxValue;
            iTween
                .ValueTo(gameObject,
                    iTween.Hash("from", _currentValue, "to", target, "onupdate", "UpdateValue", "easeType",
                        iTween.EaseType.easeInOutSine,
                        "time",
                        AnimationTime, "onComplete", "Complete"));

        }

        void UpdateValue(float value)
        {
            _currentValue = value;
            _toggle.value = value;
        }

        void Complete()
        {
            UpdateColor();
            OnChange.SafeInvoke(IsOn);
        }
    }
}
