using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a UI Slider and reports its moves under Key, the mixer parameter it controls.
/// </summary>
[RequireComponent(typeof(Slider))]
public class AudioSlider : MonoBehaviour
{
    public string Key;
    public event System.Action<string, float> OnValueChanged;
    Slider m_Slider;

    void Awake()
    {
        m_Slider = GetComponent<Slider>();
        m_Slider.onValueChanged.AddListener(value => OnValueChanged?.Invoke(Key, value));
    }

    public void SetValue(float value)
    {
        m_Slider.value = value;
    }

    public void Enable(bool enable)
    {
        m_Slider.interactable = enable;
    }
}
