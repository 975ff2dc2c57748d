/*
 * Base asset for level modifiers: Apply changes shared Game values, Revert undoes it, and type
 * names the modifier for the HUD.
 */
using UnityEngine;

public abstract class AModifier : ScriptableObject
{
    public HUD.LevelModifiers type;
    public abstract void Apply();
    public abstract void Revert();
}
