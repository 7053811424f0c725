// Stand-in for the Unity engine: UnityEngine.UI widgets (Graphic, Text, Image, Button, Toggle, Scrollbar, Slider, InputField, ContentSizeFitter, LayoutRebuilder) and CanvasGroup; state only, nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : MonoBehaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";

        // No font is measured: every character counts as half of a 56 px glyph, a wide (CJK) one as a whole.
        public float preferredWidth
        {
            get
            {
                float width = 0f;
                foreach (char ch in text ?? "")
                    width += ch < 0x2E80 ? 28f : 56f;
                return width;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null)
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Checks only this object and component and ignores any parent CanvasGroup, unlike Unity,
        /// where a parent group with interactable off makes the Selectable non-interactable.
        /// </summary>
        internal bool Clickable()
        {
            return gameObject.activeInHierarchy && enabled && interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable())
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;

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

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Clickable())
                isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        string _text = "";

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

    public class Scrollbar : Selectable
    {
        float _size;
        float _value;

        public float size
        {
            get { return _size; }
            set { _size = Mathf.Clamp01(value); }
        }

        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp01(value); }
        }
    }

    public class Slider : Selectable
    {
        float _value;

        public float value
        {
            get { return _value; }
            // Always clamped to 0..1 here, with no minValue or maxValue as Unity's Slider has.
            set { _value = Mathf.Clamp01(value); }
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode horizontalFit;

        /// <summary>
        /// Both layout calls do nothing here, unlike Unity, where they resize the rect to the
        /// chosen fit mode.
        /// </summary>
        public void SetLayoutHorizontal()
        {
        }

        public void SetLayoutVertical()
        {
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty here; Unity recalculates the layout under the root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
