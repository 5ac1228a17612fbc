/*
 * Wraps the Unity Button on the same GameObject and adds its own click, up, down, enter, exit and
 * long-press events. Enter, exit, up and down are forwarded to the Button first, so its visual
 * states keep working, and then raised here only when the Button is interactable. Pointer-down
 * records the press time and event data, and Update fires LongPress once the hold reaches the
 * threshold. A fired long press suppresses the following click. The Button's onClick is also
 * reported to UIManager.FireButtonClicked, once a click and not after a long press. PointerEvent
 * holds two listener chains, each seeded with a no-op so they are never null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using SyroLio.UI;

namespace SyroLio.UI
{
    /// <summary>
    /// Button extended to support long hold events.
    /// </summary>
    [Serializable]
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public sealed class ExtendedButton : MonoBehaviour,
    IEventSystemHandler,
    IPointerClickHandler,
    IPointerDownHandler,
    IPointerUpHandler,
    IPointerEnterHandler,
    IPointerExitHandler,
    ISubmitHandler
    {
        /// <summary>
        /// When left unset, Label fills this with the first Text among the children, inactive ones
        /// included, and caches it.
        /// </summary>
        [SerializeField]
        private Text _label;           
        /// <summary>
        /// Seconds of Time.time, which is scaled, that a press must last before LongPress fires.
        /// </summary>
        private const float kDurationThreshold = 0.5f;

        /// <summary>
        /// Set by an interactable pointer-down and cleared by pointer-up or pointer-exit. Update
        /// only times a press while this is true.
        /// </summary>
        private bool _isPointerDown;
        /// <summary>
        /// Stays true until the next pointer-down, so the click that arrives when a long press is
        /// released gets dropped.
        /// </summary>
        private bool _longPressTriggered;
        /// <summary>
        /// Kept from pointer-down so that LongPress, raised later from Update, receives the data of
        /// the press that started it.
        /// </summary>
        PointerEventData _pressEventData;
        private float _timePressStarted;
        
        /// <summary>
        /// Each handler invokes the with-data listeners first and then the data-less ones.
        /// </summary>
        public PointerEvent PointerClick = new PointerEvent();
        public PointerEvent PointerUp = new PointerEvent();
        public PointerEvent PointerDown = new PointerEvent();
        public PointerEvent PointerEnter = new PointerEvent();
        public PointerEvent PointerExit = new PointerEvent();
        public PointerEvent LongPress = new PointerEvent();

        /// <summary>
        /// Assigning a new event replaces the Button's whole onClick, including the listener that
        /// Awake added.
        /// </summary>
        public Button.ButtonClickedEvent onClick
        {
            get
            {
                return Button.onClick;
            }
            set
            {
                Button.onClick=value;
            }
        }        
        public Image Icon
        {
            get
            {
                return Button.image;
            }
        }        
        /// <summary>
        /// Pressed at 10.20 and read at 10.75, this gives 0.55, which meets the 0.5 threshold.
        /// </summary>
        private float PressDuration
        {
            get{ return Time.time - _timePressStarted; }
        }
        //-----------------------------------------------------------
        private Button _button;
        /// <summary>
        /// Resolved on first use and cached. If the GameObject has no Button, one is added.
        /// </summary>
        private Button Button
        {
            get
            {
                if (null != _button)
                    return _button;
                _button=GetComponent<Button>();
                if (null == _button)
                    _button=gameObject.AddComponent<Button>();
                return _button;
            }
        }
        /// <summary>
        /// Every onClick of the wrapped Button is reported to UIManager, but for the click that
        /// ends a long press.
        /// </summary>
        private void Awake()
        {            
            Button.onClick.AddListener(OnBtnClick);
        }
        /// <summary>
        /// Removes every onClick listener of the Button, not only the one added in Awake.
        /// </summary>
        private void Destroy()
        {
            Button.onClick.RemoveAllListeners();
        }
        private void OnBtnClick()
        {
            if (!_longPressTriggered)
                UIManager.FireButtonClicked(this);
        }
        public Text Label
        {
            get
            {
                if (null == _label)
                {
                    var components=gameObject.GetComponentsInChildren<Text>(true);
                    if (components.Length>0)
                    {
                        _label=components[0];
                    }
                }
                return _label;
            }
        }
        /// <summary>
        /// Reads the _button field directly, so it relies on the Button property having filled it
        /// already, as Awake does.
        /// </summary>
        public bool Interactable
        {
            get
            {
                return _button.interactable;
            }
            set
            {
                _button.interactable=value;
            }
        }
        private void Update()
        {
            // Because _longPressTriggered is set before invoking, LongPress fires at most once per
            // press.
            if (_isPointerDown && !_longPressTriggered)
            {
                if (PressDuration >= kDurationThreshold)
                {   
                    _longPressTriggered = true;
                    LongPress.Invoke(_pressEventData);
                }
            }
        }       
        
        //will ignore trigger click if it will be a long pressed.
        //with this code button who will press and can't leave the area then onPointerClick will not execute.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (_longPressTriggered)
                return;
            // A non-interactable button raises nothing from this component.
            if (!Button.IsInteractable())
                return;
    
            PointerClick.Invoke(eventData);
            PointerClick.Invoke();
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            // Forwarded before the interactable check, so the Button's own state updates even when
            // this method returns early.
            Button.OnPointerExit(eventData);

            if (!Button.IsInteractable())
                return;

            PointerExit.Invoke(eventData);
            PointerExit.Invoke();

            // Leaving the button ends the timing, so a press that moves off before 0.5 s never
            // fires LongPress.
            _isPointerDown = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Button.OnPointerEnter(eventData);

            if (!Button.IsInteractable())
                return;

            PointerEnter.Invoke(eventData);
            PointerEnter.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Button.OnPointerUp(eventData);

            if (!Button.IsInteractable())
                return;

            PointerUp.Invoke(eventData);
            PointerUp.Invoke();

            // Releasing ends the timing. A long press that has already fired keeps
            // _longPressTriggered true for the click that follows.
            _isPointerDown = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Button.OnPointerDown(eventData);

            if (!Button.IsInteractable())
                return;

            PointerDown.Invoke(eventData);
            PointerDown.Invoke();

            // Resetting _longPressTriggered lets this press fire LongPress again and keeps a short
            // press's click from being blocked.
            _timePressStarted = Time.time;
            _isPointerDown = true;
            _longPressTriggered = false;
            _pressEventData = eventData;
        }

        /// <summary>
        /// A submit raises none of this class's events.
        /// </summary>
        public void OnSubmit(BaseEventData eventData)
        {
            
        }
    }

    /// <summary>
    /// Holds two multicast chains, one taking PointerEventData and one taking nothing, and invokes
    /// them separately.
    /// </summary>
    public class PointerEvent
    {
        Action<PointerEventData> _pointerEvent;
        Action _pointerEventDataLess;

        public PointerEvent()
        {
            //По умолчанию - пустое тело функций. Чтобы не делать проверку на null
            ResetEvent();
        }

        public void Invoke(PointerEventData eventData) 
        {
            // Listeners run in the order they were added. An exception from one stops the rest.
            foreach(var f in _pointerEvent.GetInvocationList())
            {
                var deleg = (Action<PointerEventData>)f;
                deleg(eventData);
            }
        }
        public void Invoke()
        {
            foreach (var f in _pointerEventDataLess.GetInvocationList())
            {
                var deleg = (Action)f;
                deleg();
            }
        }
        public void AddListener(Action<PointerEventData> action)
        {
            _pointerEvent += action;
        }
        public void AddListener(Action action)
        {
            _pointerEventDataLess += action;
        }
        public void RemoveListener(Action<PointerEventData> action)
        {
            // Removes only a delegate equal to the one passed. An unknown listener is ignored, and
            // the seeded no-op always remains, so Invoke never sees null.
            var del = (Action<PointerEventData>)_pointerEvent.GetInvocationList().FirstOrDefault(a => a == (Delegate)action);
            if (del != null)
                _pointerEvent -= del;
        }
        public void RemoveListener(Action action)
        {
            var del = (Action)_pointerEventDataLess.GetInvocationList().FirstOrDefault(a => a == (Delegate)action);
            if (del != null)
                _pointerEventDataLess -= del;
        }

        /// <summary>
        /// Drops every listener by replacing both chains with fresh no-ops.
        /// </summary>
        public void RemoveAllListeners()
        {
            ResetEvent();
        }

        private void ResetEvent()
        {
            _pointerEvent = (data) => { };
            _pointerEventDataLess = () => { };
        }
    } 
}
