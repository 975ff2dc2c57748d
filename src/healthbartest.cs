using UnityEngine;

/// <summary>
/// Pushes fixed values to the HUD every frame for visual checking.
/// </summary>
public class healthbartest : MonoBehaviour
{
    bool t;
    // Start is called before the first frame update
    void Start()
    {
        t = true;
    }

    // Update is called once per frame
    void Update()
    {
        SmartSingleton<HUD>.Instance.HealthBarUpdate(50);
        SmartSingleton<HUD>.Instance.DashBarUpdate(1.0f);
        // The modifier icons are set only once, on the first frame.
        if(t)
        {
            SmartSingleton<HUD>.Instance.ModifierUpdate(
                HUD.LevelModifiers.HigherPlayerBulletSpeed, 
                HUD.LevelModifiers.HigherEnemyHealth,
                HUD.LevelModifiers.LowerPlayerBulletSpeed,
                HUD.LevelModifiers.HigherEnemyMovementSpeed);
            t = false;
        }
        SmartSingleton<HUD>.Instance.ScoreUpdate(123);
    }
}
