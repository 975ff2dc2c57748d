/*
 * Concrete SmartSingleton component for Game that adds nothing to its base.
 */
using UnityEngine;

public class GameSingleton : SmartSingleton<Game>
{
}
