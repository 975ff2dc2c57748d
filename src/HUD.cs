/*
 * Drives the on-screen HUD: health and dash bars, the score counter, four modifier icons and a
 * loading-screen fade, all animated with DOTween. Start caches sizes, colors and the text
 * component and builds the modifier-to-sprite table, so the update methods must not run before it.
 * The dash bar and loading screen each run a chain of tweens, where each tween's onComplete starts
 * the next step, and shared fields carry values between those steps.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    /// <summary>
    /// Global access point; the instance comes from SmartSingleton rather than from a field set
    /// here.
    /// </summary>
    public static HUD Instance => SmartSingleton<HUD>.Instance;
    public RectTransform hpb;
    public float maxHpWidth;
    public int maxHp;
    public Sprite hpBar;
    public Sprite brokenHpBar;

    public RectTransform dash;
    public float maxDashWidth;
    public float maxCooldown;
    /// <summary>
    /// Cached in Start so the dash-bar tween callbacks can recolor it without a lookup.
    /// </summary>
    Image m_dashImage;

    public GameObject score;
    TextMeshProUGUI m_scoreText;
    /// <summary>
    /// Kept as a float because DOTween interpolates it; the text shows it truncated to an int.
    /// </summary>
    public float currentScore;

    public GameObject mod1;
    public GameObject mod2;
    public GameObject mod3;
    public GameObject mod4;

    public CanvasGroup loadingScreen;

    public Pause pauser;

    public Sprite higherPlayerMovementSpeed;
    public Sprite lowerPlayerMovementSpeed;
    public Sprite higherEnemyMovementSpeed;
    public Sprite lowerEnemyMovementSpeed;
    public Sprite higherAllMovementSpeed;
    public Sprite lowerAllMovementSpeed;
    
    public Sprite higherPlayerHealth;
    public Sprite lowerPlayerHealth;
    public Sprite higherEnemyHealth;
    public Sprite lowerEnemyHealth;
    public Sprite higherAllHealth;
    public Sprite lowerAllHealth;

    public Sprite higherPlayerBulletSpeed;
    public Sprite lowerPlayerBulletSpeed;
    public Sprite higherEnemyBulletSpeed;
    public Sprite lowerEnemyBulletSpeed;
    public Sprite higherAllBulletSpeed;
    public Sprite lowerAllBulletSpeed;

    public Sprite lightsOut;

    public Sprite higherDashCooldown;
    public Sprite lowerDashCooldown;

    public Sprite higherEnemyDamage;
    public Sprite lowerEnemyDamage;
    public Sprite lowerPlayerDamage;
    public Sprite higherPlayerDamage;
    public Sprite lowerAllDamage;
    public Sprite higherAllDamage;

    public Sprite higherEnemyThinkingTime;
    public Sprite lowerEnemyThinkingTime;

    /// <summary>
    /// Taken from the dash Image's color at Start; the flash sequence ends by fading back to it.
    /// </summary>
    Color m_fullDashBarColor;
    public Color flashDashBarColor;
    /// <summary>
    /// Darkened copy of the full color, shown while the bar refills after a dash.
    /// </summary>
    Color m_dashBarColor;

    /// <summary>
    /// Indexed by the integer value of LevelModifiers, so its slots follow the enum's declaration
    /// order.
    /// </summary>
    public Sprite[] modMap;

    /// <summary>
    /// Holds the fade-in duration so FadeLoadingOut, which takes no arguments, can fade out over
    /// the same time.
    /// </summary>
    float reverseLoadingTime;

    /// <summary>
    /// Values are used as array indices into modMap, so reordering or inserting members changes
    /// which slot each one maps to.
    /// </summary>
    public enum LevelModifiers
    {
        HigherPlayerMovementSpeed,
        LowerPlayerMovementSpeed,
        HigherEnemyMovementSpeed,
        LowerEnemyMovementSpeed,
        HigherAllMovementSpeed,
        LowerAllMovementSpeed,
        HigherEnemyHealth,
        LowerEnemyHealth,
        HigherPlayerHealth,
        LowerPlayerHealth,
        HigherAllHealth,
        LowerAllHealth,
        HigherPlayerBulletSpeed,
        LowerPlayerBulletSpeed,
        HigherEnemyBulletSpeed,
        LowerEnemyBulletSpeed,
        HigherAllBulletSpeed,
        LowerAllBulletSpeed,
        LightsOut,
        HigherDashCooldown,
        LowerDashCooldown,
        HigherEnemyDamage,
        LowerEnemyDamage,
        HigherPlayerDamage,
        LowerPlayerDamage,
        HigherAllDamage,
        LowerAllDamage,
        HigherEnemyThinkingTime,
        LowerEnemyThinkingTime,
    }

    public void Start()
    {
        maxHpWidth = hpb.rect.width;
        maxHp = 100;
        maxDashWidth = dash.rect.width;
        maxCooldown = 3;
        m_scoreText = score.GetComponent<TextMeshProUGUI>();

        m_fullDashBarColor = dash.gameObject.GetComponent<Image>().color;
        // Halves each RGB channel, e.g. (1, 0.8, 0.2) becomes (0.5, 0.4, 0.1); the three-argument
        // Color constructor sets alpha to 1.
        m_dashBarColor = new Color(m_fullDashBarColor.r / 2.0f, m_fullDashBarColor.g / 2.0f, m_fullDashBarColor.b / 2.0f);
        m_dashImage = dash.gameObject.GetComponent<Image>();

        currentScore = 0;

        //We have to this because doTween is only initilized on awake and dashbar could be called before.
        DOTween.Init();
        // Arguments are the tweener capacity and the sequence capacity.
        DOTween.SetTweensCapacity(2, 2000);

        // One slot per enum member; any member not assigned below keeps a null sprite.
        modMap = new Sprite[System.Enum.GetNames(typeof(LevelModifiers)).Length];
        modMap[(int)LevelModifiers.LowerPlayerMovementSpeed] = lowerPlayerMovementSpeed;
        modMap[(int)LevelModifiers.HigherPlayerMovementSpeed] = higherPlayerMovementSpeed;
        modMap[(int)LevelModifiers.LowerEnemyMovementSpeed] = lowerEnemyMovementSpeed;
        modMap[(int)LevelModifiers.HigherEnemyMovementSpeed] = higherEnemyMovementSpeed;
        modMap[(int)LevelModifiers.LowerAllMovementSpeed] = lowerAllMovementSpeed;
        modMap[(int)LevelModifiers.HigherAllMovementSpeed] = higherAllMovementSpeed;
        modMap[(int)LevelModifiers.HigherEnemyHealth] = higherEnemyHealth;
        modMap[(int)LevelModifiers.LowerEnemyHealth] = lowerEnemyHealth;
        modMap[(int)LevelModifiers.HigherPlayerHealth] = higherPlayerHealth;
        modMap[(int)LevelModifiers.LowerPlayerHealth] = lowerPlayerHealth;
        modMap[(int)LevelModifiers.HigherAllHealth] = higherAllHealth;
        modMap[(int)LevelModifiers.LowerAllHealth] = lowerAllHealth;
        modMap[(int)LevelModifiers.HigherPlayerBulletSpeed] = higherPlayerBulletSpeed;
        modMap[(int)LevelModifiers.LowerPlayerBulletSpeed] = lowerPlayerBulletSpeed;
        modMap[(int)LevelModifiers.HigherEnemyBulletSpeed] = higherEnemyBulletSpeed;
        modMap[(int)LevelModifiers.LowerEnemyBulletSpeed] = lowerEnemyBulletSpeed;
        modMap[(int)LevelModifiers.HigherAllBulletSpeed] = higherAllBulletSpeed;
        modMap[(int)LevelModifiers.LowerAllBulletSpeed] = lowerAllBulletSpeed;
        modMap[(int)LevelModifiers.LightsOut] = lightsOut;
        modMap[(int)LevelModifiers.HigherDashCooldown] = higherDashCooldown;
        modMap[(int)LevelModifiers.LowerDashCooldown] = lowerDashCooldown;
        modMap[(int)LevelModifiers.HigherEnemyDamage] = higherEnemyDamage;
        modMap[(int)LevelModifiers.LowerEnemyDamage] = lowerEnemyDamage;
        modMap[(int)LevelModifiers.HigherPlayerDamage] = higherPlayerDamage;
        modMap[(int)LevelModifiers.LowerPlayerDamage] = lowerPlayerDamage;
        modMap[(int)LevelModifiers.HigherAllDamage] = higherAllDamage;
        modMap[(int)LevelModifiers.LowerAllDamage] = lowerAllDamage;
        modMap[(int)LevelModifiers.HigherEnemyThinkingTime] = higherEnemyThinkingTime;
        modMap[(int)LevelModifiers.LowerEnemyThinkingTime] = lowerEnemyThinkingTime;
    }
    /// <summary>
    /// Updates the healthbar. The hp is between 0 and maxHp.
    /// </summary>
    public void HealthBarUpdate(int hp)
    {
        // maxHp is re-read from Game on every call, so this value replaces whatever MaxHpUpdate
        // last stored.
        maxHp = SmartSingleton<Game>.Instance.baseMaxHP;

        // Cast to float before dividing to avoid integer division; e.g. hp 50 with maxHp 100 gives
        // 0.5, so the bar's x scale tweens to half over one second.
        float healthRatio = (float)hp / maxHp;

        hpb.DOScaleX(healthRatio, 1f);
    }
    /// <summary>
    /// Updates the dashbar to go depleted over time. The cooldown is between 0 and the current maxCooldown.
    /// </summary>
    public void DashBarUpdate(float cooldown)
    {
        // maxCooldown is refreshed here so that ResetScale, which runs later, uses the current
        // cooldown.
        maxCooldown = SmartSingleton<Game>.Instance.baseDashCooldown;

        // Stops any color tween still running on the bar so it cannot overwrite the dim color set
        // next.
        m_dashImage.DOKill();
        m_dashImage.color = m_dashBarColor;

        // Snaps the bar empty in 0.2 s, then ResetScale refills it.
        dash.DOScaleX(0f, 0.2f).onComplete = ResetScale;
    }

    void ResetScale()
    {
        // Refills over the rest of the cooldown; with maxCooldown 3 this takes 2.8 s, so the bar
        // is full about 3 s after the dash.
        dash.DOScaleX(1f, maxCooldown - 0.2f).onComplete = FlashDashBarColor;
    }

    void FlashDashBarColor()
    {
        // Brief highlight once the bar is full, followed by a fade back to the original color.
        m_dashImage.DOColor(flashDashBarColor, .25f).onComplete = RevertDashBarColor;
    }

    void RevertDashBarColor()
    {
        m_dashImage.DOColor(m_fullDashBarColor, .20f);
    }

    public void ScoreUpdate(int newScore)
    {
        // Tweens currentScore from its present value to newScore over 2 s, refreshing the text on
        // every tween update so the number counts up or down.
        DOTween.To(() => currentScore, x => currentScore = x, newScore, 2f).onUpdate = ScoreVisualChange;
    }

    public void ScoreVisualChange()
    {
        m_scoreText.text = ((int)currentScore).ToString();
    }

    /// <summary>
    /// The parameters share the field names, so the fields are reached through this.
    /// </summary>
    public void ModifierUpdate(LevelModifiers mod1, LevelModifiers mod2, LevelModifiers mod3, LevelModifiers mod4)
    {
        this.mod1.GetComponent<Image>().sprite = modMap[(int)mod1];
        this.mod2.GetComponent<Image>().sprite = modMap[(int)mod2];
        this.mod3.GetComponent<Image>().sprite = modMap[(int)mod3];
        this.mod4.GetComponent<Image>().sprite = modMap[(int)mod4];
    }

    /// <summary>
    /// Updates the hpbar denominator when new modifiers take effect.
    /// </summary>
    public void MaxHpUpdate(int newHp)
    {
        maxHp = newHp;
    }

    /// <summary>
    /// Updates the dashBar denominator when new modifiers take effect.
    /// </summary>
    public void MaxCooldownUpdate(float newCooldown)
    {
        maxCooldown = newCooldown;
    }

    public void LoadNextLevel(float time)
    {
        reverseLoadingTime = time;
        // Fades the screen in over time, then FadeLoadingOut fades it out over the same time; e.g.
        // time 0.5 gives a full cycle of 1 s.
        loadingScreen.DOFade(1f, time).onComplete = FadeLoadingOut;
        // Blocks clicks to the UI underneath while the screen is shown.
        loadingScreen.blocksRaycasts = true;
        loadingScreen.interactable = false;
    }

    void FadeLoadingOut()
    {
        loadingScreen.DOFade(0f, reverseLoadingTime).onComplete = DisableLoadingGroup;
    }

    void DisableLoadingGroup()
    {
        // Runs only after the fade-out completes, releasing raycasts again.
        loadingScreen.blocksRaycasts = false;
        loadingScreen.interactable = false;
    }
}
