// Stand-in for the Unity engine: the UI (images, texts, buttons, sliders, navigation), UnityEvent
// and the EventSystem, whose Update plays Unity's standalone input module: Submit clicks the
// selected Button, a Vertical press moves the selection, a Horizontal press moves a Slider.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (var l in listeners.ToArray())
                try { l(); } catch (System.Exception e) { Engine.LogException(e); }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (var l in listeners.ToArray())
                try { l(arg0); } catch (System.Exception e) { Engine.LogException(e); }
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// The default mode here is Explicit with no targets. Unity's default navigation is
        /// Automatic.
        /// </summary>
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Explicit };

        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData eventData) { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        /// <summary>0..1, clamped; a change fires onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        [System.NonSerialized] GameObject selected;
        [System.NonSerialized] float lastVertical, lastHorizontal;

        public GameObject currentSelectedGameObject { get { return selected; } }
        /// <summary>
        /// This only stores the object. Unlike Unity, it sends no deselect or select events, so
        /// OnSelect is never called when the selection changes.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        void OnEnable() { current = this; }

        void Update()
        {
            float vertical = Input.GetAxis("Vertical"), horizontal = Input.GetAxis("Horizontal");
            // A move acts only on the frame an axis leaves zero. Unity's standalone input module
            // also repeats the move after a delay while the axis is held.
            bool verticalPress = vertical != 0 && lastVertical == 0, horizontalPress = horizontal != 0 && lastHorizontal == 0;
            lastVertical = vertical;
            lastHorizontal = horizontal;
            if (!selected || !selected.activeInHierarchy) return;
            var selectable = selected.GetComponent<UI.Selectable>();
            if (Input.GetButtonDown("Submit"))
            {
                var button = selected.GetComponent<UI.Button>();
                if (button != null && button.interactable && button.enabled) button.onClick.Invoke();
            }
            else if (verticalPress && selectable != null)
            {
                var next = vertical > 0 ? selectable.navigation.selectOnUp : selectable.navigation.selectOnDown;
                if (next != null && next.isActiveAndEnabled) SetSelectedGameObject(next.gameObject);
            }
            else if (horizontalPress && selectable is UI.Slider slider && slider.interactable)
                slider.value += horizontal > 0 ? 0.1f : -0.1f;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
