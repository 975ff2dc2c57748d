/*
 * Links each child AudioSlider to the mixer parameter named by its Key, converting mixer decibels
 * to linear slider values and back. The panel starts hidden.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioUIController : MonoBehaviour
{
    public GameObject AudioPanel;
    public AudioMixer Mixer;
    private AudioSlider[] slider;
    void Start()
    {
        slider = GetComponentsInChildren<AudioSlider>();
        foreach (var s in slider)
        {
            float value;
            if (Mixer.GetFloat(s.Key, out value)) 
            {
                // Converts decibels to linear as 10^(dB/20), so -20 dB gives 0.1. Sliders whose
                // key the mixer lacks are zeroed and disabled instead.
                s.SetValue(Mathf.Pow(10,value / 20));
                s.OnValueChanged += UpdateMixerValue;
            }
            else
            {
                s.SetValue(0);
                s.Enable(false);
            }
        }
        AudioPanel.SetActive(false);
    }

    void UpdateMixerValue(string key, float volume)
    {
        // This is the inverse of the conversion in Start, so a slider value of 0.1 becomes -20 dB.
        Mixer.SetFloat(key, Mathf.Log10(volume) * 20); 
    }
    public void ToggleVisibility()
    {
        AudioPanel.SetActive(!AudioPanel.activeSelf);
    }
}
