/*
 * Concrete SmartSingleton component for HUD that adds nothing to its base.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HUDSingleton : SmartSingleton<HUD>
{

}
