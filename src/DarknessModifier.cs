/*
 * Asset that turns the flashlight on at intensity 1 and every light in Game.globalLights down to
 * 0.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

[CreateAssetMenu(fileName = "Darkness", menuName = "Modifiers/Darkness")]
public class DarknessModifier : AModifier
{
    public override void Apply()
    {
        SmartSingleton<Game>.Instance.flashlight.intensity = 1;
        foreach (Light2D light in SmartSingleton <Game>.Instance.globalLights)
        {
            light.intensity = 0;
        }
    }

    /// <summary>
    /// Writes the fixed values 0 and 1 rather than any saved ones. Lights therefore end at these
    /// intensities whatever they were before Apply.
    /// </summary>
    public override void Revert()
    {
        SmartSingleton<Game>.Instance.flashlight.intensity = 0;
        foreach (Light2D light in SmartSingleton<Game>.Instance.globalLights)
        {
            light.intensity = 1;
        }
    }
}
