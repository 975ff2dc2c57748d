/*
 * Runs the level loop. Update spawns enemies while a level is running until the level's quota is
 * used up. Once no enemies are left to spawn or on screen, it starts a transition that runs two
 * coroutines. FadeScreen, at half the fade time, reverts and redraws four random modifiers, clears
 * enemies, pickups and bullets, and respawns the player. StartLevel, at the full fade time,
 * re-enables spawning and starts a random music track. Modifiers change the public tuning fields
 * here, so ChangeModifiers must run after RevertModifiers and before ApplyCurrentSettings reads
 * baseMaxHP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Enemies spawned and not yet removed. They leave this list only through RemoveEnemy or the
    /// level reset in FadeScreen.
    /// </summary>
    List<GameObject> EnemiesOnScreen = new List<GameObject>();

    public List<AudioClip> AudioClipList;
    public bool debug;
    /// <summary>
    /// Update spawns only while this is true. StartLevel clears it when a transition begins and
    /// sets it again after the delay.
    /// </summary>
    public bool LevelStarted = false;

    /// <summary>
    /// Set from the start of a transition until its level starts, so Update starts only one.
    /// </summary>
    bool m_Transitioning;

    /// <summary>
    /// Starts at -1 so the first FadeScreen increment yields 0. KillPlayer resets it the same way.
    /// </summary>
    int m_currentLevel = -1;
    public static Game Instance => SmartSingleton<Game>.Instance;
    public int Score { get; private set; }
    public void AddScore(int score)
    {
        Score += score;
        SmartSingleton<HUD>.Instance.ScoreUpdate(Score);
    }
    public void ResetScore()
    {
        Score = 0;
        SmartSingleton<HUD>.Instance.ScoreUpdate(Score);
    }
    /// <summary>
    /// Enemies of the current level that have not been spawned yet. FadeScreen sets it and each
    /// spawn decrements it.
    /// </summary>
    int m_EnemiesLeft;

    PlayerController m_Player;
    public float playerBaseAcceleration = 15;
    public float enemyBaseAcceleration = 10;
    public float enemyThinkingTime = 0.1f;
    public float playerBulletSpeed = 25;
    public float enemyBulletSpeed = 20;
    public float enemyBulletDamage = 10;
    public float playerBulletDamage = 15;
    public float EnemySpawnRadiusOffset = 0.5f;
    public float baseDashCooldown = 3f;
    public float baseDashDistance = 5f;
    public int baseMaxHP = 100;
    public int baseMaxEnemyHP = 100;
    public float fadeInTime = 2f;

    [field: SerializeField]
    public GameObject Player { get; private set; }
    [field: SerializeField]
    public int MinEnemies { get; private set; }
    [field: SerializeField]
    public int MaxEnemies { get; private set; }
    [field: SerializeField]
    public List<GameObject> EnemyTypes { get; private set; }
    [field: SerializeField]
    public int MaxEnemiesOnScreen { get; private set; }

    public List<Light2D> globalLights = new List<Light2D>();
    public Light2D flashlight;

    public SpawnObjects objectSpawner;

    [HideInInspector]
    public WeaponPickUp lastWeaponPickup;
    public WeaponSettings defaultWeapon;
    public Color bulletColor;
    public BulletSettings TypesOfBullets;

    public List<Bullet> AllEnemyBullets = new List<Bullet>();
    public List<Bullet> AllPlayerBullets = new List<Bullet>();
    public List<IPickUp> AllPickups = new List<IPickUp>();

    public List<AModifier> Modifiers = new List<AModifier>();

    /// <summary>
    /// One slot per HUD modifier icon. Slots stay null until the first ChangeModifiers call, which
    /// RevertModifiers tolerates.
    /// </summary>
    private AModifier[] currentlyActiveModifiers = new AModifier[4];

    public List<Rect> SpawningAreas = new List<Rect>();

    public Vector2 spawnPointPlayer;
    int m_CurrentMaxEnemies;

    public void AddEnemy(GameObject enemy)
    {
        EnemiesOnScreen.Add(enemy);
    }

    public void RemoveEnemy(GameObject enemy)
    {
        EnemiesOnScreen.Remove(enemy);
    }

    public void GameOver()
    {
        if (Player != null)
        {
            Destroy(Player);
        }
    }

    public bool CanSpawnEnemy()
    {
        return EnemiesOnScreen.Count < MaxEnemiesOnScreen;
    }

    public void SetMaxEnemies(int maxEnemies)
    {
        m_CurrentMaxEnemies = maxEnemies;
    }

    public bool LevelComplete()
    {
        // In debug mode a level never completes. Otherwise a level is done when its quota is spent
        // and every spawned enemy has been removed.
        return !debug && m_EnemiesLeft == 0 && EnemiesOnScreen.Count == 0;
    }

    void Update()
    {
        if (LevelStarted && CanSpawnEnemy())
        {
            // Fills the free screen slots in one frame. Example: with a maximum of 5, 3 on screen
            // and 1 left, one enemy spawns and the loop then breaks at 0.
            for (int i = EnemiesOnScreen.Count; i < MaxEnemiesOnScreen; i++)
            {
                if (m_EnemiesLeft == 0)
                {
                    break;
                }
                // SpawningAreas and EnemyTypes must be non-empty. The integer Random.Range
                // excludes its upper bound, so every index is valid.
                int index = Random.Range(0, SpawningAreas.Count);
                Rect area = SpawningAreas[index];

                // Insets the area by the offset on every side. Example: xMin 0, xMax 10 and an
                // offset of 0.5 give x in [0.5, 9.5].
                Vector2 position = new Vector2(Random.Range(area.xMin + EnemySpawnRadiusOffset, area.xMax - EnemySpawnRadiusOffset), Random.Range(area.yMin + EnemySpawnRadiusOffset, area.yMax - EnemySpawnRadiusOffset));

                int enemyTypeIndex = Random.Range(0, EnemyTypes.Count);
                GameObject enemy = Instantiate(EnemyTypes[enemyTypeIndex], position, Quaternion.identity);
                // Every enemy prefab needs an EnemyMovement component, or this throws.
                enemy.GetComponent<EnemyMovement>().target = Player;
                AddEnemy(enemy);
                m_EnemiesLeft--;
            }
        }

        if (LevelComplete() && !m_Transitioning)
        {
            TransitionToNextLevel(fadeInTime);
        }
    }

    public void TransitionToNextLevel(float fadeOut)
    {
        m_Transitioning = true;
        // Example: a fadeInTime of 2 calls the HUD with 1 s and resets the level at 1 s, and
        // spawning resumes at 2 s. KillPlayer's doubled time gives 2 s and 4 s.
        StartCoroutine(FadeScreen(fadeOut / 2.0f));
        StartCoroutine(StartLevel(fadeOut));
    }


    public IEnumerator StartLevel(float delay)
    {
        // A coroutine runs up to its first yield inside StartCoroutine, so spawning stops in the
        // same frame the transition begins.
        LevelStarted = false;

        yield return new WaitForSeconds(delay);

        LevelStarted = true;
        m_Transitioning = false;

        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().clip = AudioClipList[Random.Range(0, AudioClipList.Count)];
        GetComponent<AudioSource>().Play();
    }

    public IEnumerator FadeScreen(float delay)
    {
        SmartSingleton<HUD>.Instance.LoadNextLevel(delay);
        yield return new WaitForSeconds(delay);
        m_currentLevel++;
        // Reverting first means the new modifiers act on values without the previous level's
        // modifiers applied.
        RevertModifiers();
        m_Player = Player.GetComponent<PlayerController>();
        // Integer Random.Range excludes the maximum, so the +1 makes MaxEnemies reachable.
        // Example: bounds 3 and 6 give 3 to 6.
        SetMaxEnemies(Random.Range(MinEnemies, MaxEnemies + 1));
        m_EnemiesLeft = m_CurrentMaxEnemies;
        ClearList(EnemiesOnScreen);
        ClearList<IPickUp>(AllPickups);
        ClearList<Bullet>(AllEnemyBullets);
        ClearList<Bullet>(AllPlayerBullets);
        Player.GetComponent<Weapon>().currentSettings = defaultWeapon;
        // Must come before ApplyCurrentSettings, which reads the modified baseMaxHP.
        ChangeModifiers();
        objectSpawner.ResetObjects();
        objectSpawner.Spawn(10);
        Player.SetActive(false);
        Player.transform.position = spawnPointPlayer;
        ApplyCurrentSettings();
        // Resets the player's facing so each level starts pointing along world up.
        Player.transform.up = Vector2.up;
        Player.SetActive(true);
    }


    /// <summary>
    /// Undoes what the last ChangeModifiers applied, the last applied first, so two different
    /// modifiers of one value end at the value before both. Before the first level no slot is
    /// filled.
    /// </summary>
    public void RevertModifiers()
    {
        for (int i = currentlyActiveModifiers.Length - 1; i >= 0; i--)
        {
            if (currentlyActiveModifiers[i] != null)
            {
                currentlyActiveModifiers[i].Revert();
            }
        }
    }

    public void ChangeModifiers()
    {
        for (int i = 0; i < 4; i++)
        {
            // Modifiers must hold at least one asset. Draws are independent, so the same asset can
            // fill several slots.
            var index = UnityEngine.Random.Range(0, Modifiers.Count);
            currentlyActiveModifiers[i] = Modifiers[index];
            currentlyActiveModifiers[i].Apply();
        }

        SmartSingleton<HUD>.Instance.ModifierUpdate(
            currentlyActiveModifiers[0].type,
            currentlyActiveModifiers[1].type,
            currentlyActiveModifiers[2].type,
            currentlyActiveModifiers[3].type
            );
    }

    public void ApplyCurrentSettings()
    {
        // Relies on m_Player, which FadeScreen assigns before calling this.
        m_Player.Health = baseMaxHP;
        SmartSingleton<HUD>.Instance.HealthBarUpdate(baseMaxHP);
    }

    public void ClearList(List<GameObject> toClear)
    {
        for (int i = toClear.Count - 1; i >= 0; i--)
        {
            // Unity's overloaded equality treats destroyed objects as null, so entries destroyed
            // elsewhere are skipped.
            if (toClear[i] != null)
            {
                Destroy(toClear[i]);
            }
        }

        // Destroy takes effect later in the frame, while the list is emptied at once, so no stale
        // references remain.
        toClear.Clear();
    }
    public void ClearList<T>(List<T> toClear) where T : MonoBehaviour
    {
        for (int i = toClear.Count - 1; i >= 0; i--)
        {
            if (toClear[i] != null)
            {
                Destroy(toClear[i].gameObject);
            }
        }
        
        toClear.Clear();
    }

    public void KillPlayer()
    {
        m_currentLevel = -1;
        ResetScore();
        // The doubled fade gives a longer pause after death than between levels.
        TransitionToNextLevel(fadeInTime * 2f);
    }

    private void OnDrawGizmos()
    {
       
        // Red outlines each whole spawning rectangle. Green outlines the inset region where Update
        // actually places enemies.
        foreach (var spawningArea in SpawningAreas)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(new Vector3(spawningArea.xMin, spawningArea.yMin), new Vector3(spawningArea.xMin, spawningArea.yMax));
            Gizmos.DrawLine(new Vector3(spawningArea.xMin, spawningArea.yMin), new Vector3(spawningArea.xMax, spawningArea.yMin));
            Gizmos.DrawLine(new Vector3(spawningArea.xMax, spawningArea.yMin), new Vector3(spawningArea.xMax, spawningArea.yMax));
            Gizmos.DrawLine(new Vector3(spawningArea.xMin, spawningArea.yMax), new Vector3(spawningArea.xMax, spawningArea.yMax));

            Gizmos.color = Color.green;
            Gizmos.DrawLine(new Vector3(spawningArea.xMin + EnemySpawnRadiusOffset, spawningArea.yMin + EnemySpawnRadiusOffset), new Vector3(spawningArea.xMin + EnemySpawnRadiusOffset, spawningArea.yMax - EnemySpawnRadiusOffset));
            Gizmos.DrawLine(new Vector3(spawningArea.xMin + EnemySpawnRadiusOffset, spawningArea.yMin + EnemySpawnRadiusOffset), new Vector3(spawningArea.xMax - EnemySpawnRadiusOffset, spawningArea.yMin + EnemySpawnRadiusOffset));
            Gizmos.DrawLine(new Vector3(spawningArea.xMax - EnemySpawnRadiusOffset, spawningArea.yMin + EnemySpawnRadiusOffset), new Vector3(spawningArea.xMax - EnemySpawnRadiusOffset, spawningArea.yMax - EnemySpawnRadiusOffset));
            Gizmos.DrawLine(new Vector3(spawningArea.xMin + EnemySpawnRadiusOffset, spawningArea.yMax - EnemySpawnRadiusOffset), new Vector3(spawningArea.xMax - EnemySpawnRadiusOffset, spawningArea.yMax - EnemySpawnRadiusOffset));
        }
    }
}
