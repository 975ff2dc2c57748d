// Stand-in for Unity's UI (UnityEngine.UI: Image, Button, Slider; UnityEngine.Events), TextMeshPro's
// TextMeshProUGUI (TMPro) and the Input System's InputAction.CallbackContext
// (UnityEngine.InputSystem). Plain state: the host presses buttons and moves sliders.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction m_Calls;

        public void AddListener(UnityAction call) => m_Calls += call;
        public void Invoke() => m_Calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> m_Calls;

        public void AddListener(UnityAction<T0> call) => m_Calls += call;
        public void Invoke(T0 arg0) => m_Calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float m_Value;
        public float minValue, maxValue = 1;
        public bool interactable = true;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// Kept within minValue..maxValue; a change raises onValueChanged.
        /// </summary>
        public float value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (value != m_Value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        /// <summary>
        /// What a PlayerInput hands to its callbacks; the host makes it.
        /// </summary>
        public struct CallbackContext
        {
            readonly object m_Value;

            public CallbackContext(bool performed, object value)
            {
                this.performed = performed;
                m_Value = value;
            }

            public bool performed { get; }

            public T ReadValue<T>() where T : struct => (T)m_Value;
        }
    }
}
