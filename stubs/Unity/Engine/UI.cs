// Stand-in of the Unity engine's UI: UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI.
// The controls keep their state and raise their events as Unity does: Button.OnPointerClick invokes
// onClick when active and interactable, InputField.text and Toggle.isOn raise onValueChanged when
// the value changes, Toggle.OnPointerClick flips isOn, Slider.value stays within 0..maxValue.
// Button.image is the Image on the button's object (added when missing). Nothing is drawn.
// EventSystem.current is the last EventSystem made (one is made when none is alive).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _calls.RemoveAll(c => c == call);
        }

        public void RemoveAllListeners()
        {
            _calls.Clear();
        }

        public void Invoke()
        {
            foreach (var c in _calls.ToArray())
                c();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _calls.RemoveAll(c => c == call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var c in _calls.ToArray())
                c(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem _current;

        public static EventSystem current
        {
            // Unity gives null when no EventSystem exists; this getter makes one on a new
            // GameObject instead.
            get { return _current ? _current : new GameObject("EventSystem").AddComponent<EventSystem>(); }
            set { _current = value; }
        }

        private void Awake()
        {
            _current = this;
        }

        public bool IsPointerOverGameObject()
        {
            // Always false here; in Unity the answer depends on a raycast of the pointer over UI.
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class TextGenerator
    {
        internal Text _text;

        public int fontSizeUsedForBestFit
        {
            // Gives fontSize as set, with none of Unity's best-fit sizing.
            get { return _text.fontSize; }
        }
    }

    public class Text : MaskableGraphic
    {
        private string _value = "";
        [System.NonSerialized] private TextGenerator _generator;

        public string text
        {
            get { return _value; }
            set { _value = value ?? ""; }
        }

        public int fontSize { get; set; } = 14;
        public int resizeTextMaxSize { get; set; } = 40;

        public TextGenerator cachedTextGenerator
        {
            get { return _generator ?? (_generator = new TextGenerator { _text = this }); }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        private Image _image;

        public bool interactable { get; set; } = true;

        public Image image
        {
            // Unity's image is the target graphic as an Image and may be null; this getter finds
            // or adds an Image on the same object.
            get { return _image ? _image : _image = GetComponent<Image>() ?? gameObject.AddComponent<Image>(); }
            set { _image = value; }
        }

        public virtual bool IsInteractable()
        {
            return interactable;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button clicks, where Unity's Button reacts to
            // the left button only.
            if (isActiveAndEnabled && IsInteractable())
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable())
                isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        private float _value, _max = 1f;

        public float value
        {
            get { return _value; }
            set
            {
                // The lower bound is fixed at 0 and there is no onValueChanged, whereas Unity's
                // Slider clamps to minValue..maxValue and raises that event.
                _value = Mathf.Clamp(value, 0f, _max);
            }
        }

        public float maxValue
        {
            get { return _max; }
            set
            {
                _max = value;
                this.value = _value;
            }
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public class SubmitEvent : UnityEvent<string>
        {
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = "";

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        /// <summary>
        /// contentType and onValidateInput are only stored and never filter text, while Unity
        /// applies them to typed characters.
        /// </summary>
        public OnValidateInput onValidateInput { get; set; }
        public ContentType contentType { get; set; }

        public string text
        {
            get { return _text; }
            set
            {
                value = value ?? "";
                if (_text == value)
                    return;
                _text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        private RectTransform _content;

        public RectTransform content
        {
            get
            {
                // Unity leaves content null until it is assigned; this getter makes a Content
                // child on first use.
                if (!_content)
                {
                    _content = (RectTransform)new GameObject("Content").transform;
                    _content.SetParent(transform, false);
                }
                return _content;
            }
            set { _content = value; }
        }

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
    }
}
