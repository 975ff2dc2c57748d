/*
 * Register has to run before either scene is built. It names the layers that LayerMask.GetMask
 * later looks up, sets which layer pairs never collide, creates the shared Mixer that Host prints,
 * and stores BuildMenu and BuildGame in Engine.Scenes for Engine to call. Each builder creates
 * objects through Make and fills their members through Set, which matches an anonymous object's
 * property names to fields or properties by reflection. In the game scene, templates for enemies,
 * bullets, pickups and obstacles hang under an inactive Prefabs object, and the components that
 * use them get references to them.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Mod = HUD.LevelModifiers;

namespace Example
{
    /// <summary>
    /// The project settings and the two scenes, built from code as Unity would load them from the
    /// scene and prefab files. The art is blank: each sprite or clip is named after what holds it.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Set needs NonPublic as well as Public, since serialized members may be private or
        /// protected.
        /// </summary>
        const BindingFlags k_Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Each index must equal the position of its name in the array Register copies into
        /// Engine.Layers, e.g. Wall is entry 12.
        /// </summary>
        const int k_PlayerBullet = 8, k_Player = 9, k_Enemy = 10, k_EnemyBullet = 11, k_Wall = 12;

        public static AudioMixer Mixer { get; private set; }

        /// <summary>
        /// Layers, collision matrix and mixer parameters, then the scenes under build indexes 0 and 1.
        /// </summary>
        public static void Register()
        {
            // The array is copied from index 0, so entries past 13 keep what Engine.Layers already
            // held; the empty strings leave those indexes unnamed.
            var layers = new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PlayerBullet", "Player", "Enemy", "EnemyBullet", "Wall", "PlayerWall" };
            layers.CopyTo(Engine.Layers, 0);
            // Ignored pairs: player bullets with the player, enemy bullets with enemies, bullets
            // with bullets of their own kind, and player bullets with enemy bullets; every other
            // pair is left as it was.
            foreach (var (a, b) in new[] { (k_PlayerBullet, k_Player), (k_EnemyBullet, k_Enemy), (k_PlayerBullet, k_PlayerBullet), (k_EnemyBullet, k_EnemyBullet), (k_PlayerBullet, k_EnemyBullet) })
            {
                Physics2D.IgnoreLayerCollision(a, b);
            }
            Mixer = new AudioMixer { name = "Mixer" };
            // These are the starting values of the exposed parameters; Effects gets no entry here.
            Mixer.exposedParameters["Master"] = 0;
            Mixer.exposedParameters["Music"] = -6;
            // The builders are only stored here; Engine runs one when its index is loaded, as
            // Host's Load(0) does for the menu.
            Engine.Scenes[0] = BuildMenu;
            Engine.Scenes[1] = BuildGame;
        }

        static void BuildMenu()
        {
            MakeCamera();
            // The menu root has no parent; Play, Quit and Options become its children, and Host
            // clicks them by these names.
            var menu = Make("MainMenu", null, 0, 0, typeof(AudioUIController));
            // SceneChange and GameQuit are added to the menu root to own the listener methods.
            Button(menu, "Play", menu.AddComponent<SceneChange>().ChangeScene);
            Button(menu, "Quit", menu.AddComponent<GameQuit>().KillApplication);
            var audio = menu.GetComponent<AudioUIController>();
            Button(menu, "Options", audio.ToggleVisibility);
            // The panel is left active here, so options starts as on unless AudioUIController
            // hides it.
            var panel = Make("AudioPanel", menu, 0, 0);
            foreach (var key in new[] { "Master", "Music", "Effects" })
            {
                // Each slider object is named after its key, and its AudioSlider.Key is set to the
                // same value, which Host prints.
                Set(Make(key, panel, 0, 0, typeof(Slider), typeof(AudioSlider)).GetComponent<AudioSlider>(), new { Key = key });
            }
            // The anonymous member is named Mixer, so the static Mixer goes into
            // AudioUIController's member of that name.
            Set(audio, new { AudioPanel = panel, Mixer });
        }

        static void BuildGame()
        {
            MakeCamera();
            var prefabs = Make("Prefabs", null, 0, 0);
            // The templates under Prefabs are kept out of play by their inactive parent.
            prefabs.SetActive(false);
            // This one WeaponSettings instance is shared by the player's Weapon,
            // Game.defaultWeapon and the weapon pickup's m_OriginalWeapon, so a change to its
            // fields is seen by all three.
            var defaultWeapon = Asset<WeaponSettings>(new { bulletsPerBurst = 3, burstsPerShot = 2, burstDelay = 0.25f, fireDelay = 0.6f, spreadAngle = 30f, audioClip = Clip("shot"), shakeForce = 0.1f });
            var automatic = Asset<WeaponSettings>(new { bulletsPerBurst = 1, burstsPerShot = 1, burstDelay = 0.1f, fireDelay = 0.2f, spreadAngle = 10f, audioClip = Clip("shot"), shakeForce = 0.05f });
            var playerBullets = Asset<BulletSettings>(new { bulletSpeed = 0.02f, damage = 2 });
            // The enemy template carries four pickup templates as drops, with dropProbab 1 set in
            // MakeEnemy.
            var enemy = MakeEnemy(prefabs, new[]
            {
                MakePickup<BulletTIme>(prefabs, new { timeToLive = 3f }),
                MakePickup<FreezePickUp>(prefabs, new { timeToLive = 3f }),
                MakePickup<BlankPickUp>(prefabs, new { }),
                MakePickup<WeaponPickUp>(prefabs, new { weapon = automatic, automaticWeapon = true, m_OriginalWeapon = defaultWeapon, timeToLive = 5f }),
            });
            // One dust template serves as the spawn animation of both rocks.
            var dust = Make("SpawnDust", prefabs, 0, 0, typeof(SpriteRenderer), typeof(TimedParticle));
            Set(dust.GetComponent<TimedParticle>(), new { lifespan = 0.5f });
            // Size 2 gives BigRock a 2 by 2 collider, and only it gets the BigObstacle tag.
            var bigRock = MakeObstacle(prefabs, "BigRock", 2, dust);
            bigRock.tag = "BigObstacle";
            var floor = Make("Floor", null, 0, 0, typeof(Tilemap)).GetComponent<Tilemap>();
            var tile = ScriptableObject.CreateInstance<Tile>();
            // Tiles fill x from -9 to 8 and y from -5 to 4, which makes 18 by 10 = 180 cells, all
            // sharing one Tile; the spawner gets this tilemap as its spawnZone.
            for (int x = -9; x <= 8; x++)
            {
                for (int y = -5; y <= 4; y++)
                {
                    floor.SetTile(new Vector3Int(x, y, 0), tile);
                }
            }
            var spawner = Make("ObjectSpawner", null, 0, 0).AddComponent<SpawnObjects>();
            // spawnPosition (0,-3) is the same point as the player's start and
            // Game.spawnPointPlayer.
            Set(spawner, new { spawnObjects = new[] { MakeObstacle(prefabs, "Rock", 1, dust), bigRock }, spawnZone = floor, spawnPosition = new Vector2(0, -3) });
            var walls = Make("Walls", null, 0, 0);
            // The layer is set on the parent and again on each child, because a new GameObject
            // starts on the Default layer, not its parent's.
            walls.layer = k_Wall;
            // Each tuple is centre x, y, width and height. The top wall spans y 6 to 7 and the
            // right wall x 10 to 11, so the space inside is 20 by 12 around the origin.
            foreach (var (x, y, width, height) in new[] { (0f, 6.5f, 22f, 1f), (0f, -6.5f, 22f, 1f), (-10.5f, 0f, 1f, 12f), (10.5f, 0f, 1f, 12f) })
            {
                var wall = Make("Wall", walls, x, y, typeof(BoxCollider2D));
                wall.layer = k_Wall;
                Set(wall.GetComponent<BoxCollider2D>(), new { size = new Vector2(width, height) });
            }
            // The composite collider and the shadow caster are added only after the four boxes
            // exist, and Reset is called on the caster directly.
            walls.AddComponent<CompositeCollider2D>();
            walls.AddComponent<TilemapShadowCaster2D>().Reset();
            // The player bullet template is tagged Bullet and sits on the PlayerBullet layer; Host
            // counts playerbullets by that tag.
            var player = MakePlayer(defaultWeapon, playerBullets, MakeBullet(prefabs, "PlayerBullet", "Bullet", k_PlayerBullet));
            var flashlight = Make("Flashlight", player, 0, 0, typeof(Light2D)).GetComponent<Light2D>();
            // The flashlight starts at intensity 0 and, as a child of the player, moves with it.
            flashlight.intensity = 0;
            var globalLight = Make("Global Light", null, 0, 0, typeof(Light2D)).GetComponent<Light2D>();
            var game = Make("Game", null, 0, 0, typeof(Game), typeof(GameSingleton), typeof(AudioSource));
            // Player is the scene object built above, not a template, while EnemyTypes holds the
            // enemy template. The two SpawningAreas run over x -9 to -5 and 5 to 9, with y 2 to 5,
            // in the upper corners inside the walls.
            Set(game.GetComponent<Game>(), new
            {
                AudioClipList = new[] { Clip("music1"), Clip("music2") },
                Player = player,
                MinEnemies = 2,
                MaxEnemies = 3,
                MaxEnemiesOnScreen = 2,
                EnemyTypes = new[] { enemy },
                globalLights = new[] { globalLight },
                flashlight,
                objectSpawner = spawner,
                defaultWeapon,
                bulletColor = new Color(1, 0.8f, 0.2f),
                TypesOfBullets = playerBullets,
                Modifiers = new AModifier[]
                {
                    Asset<PlayerAccelerationModifier>(new { type = Mod.HigherPlayerMovementSpeed, AccelerationDifference = 3f }),
                    Asset<EnemyAccelerationModifier>(new { type = Mod.LowerEnemyMovementSpeed, AccelerationDifference = -2f }),
                    Asset<AllAccelerationModifier>(new { type = Mod.HigherAllMovementSpeed, AccelerationDifference = 2f }),
                    Asset<PlayerHPModifier>(new { type = Mod.LowerPlayerHealth, HPDifference = -20 }),
                    Asset<EnemyHPModifier>(new { type = Mod.HigherEnemyHealth, HPDifference = 20 }),
                    Asset<AllModifier>(new { type = Mod.HigherAllHealth, HPDifference = 10 }),
                    Asset<PlayerBulletSpeedModifier>(new { type = Mod.HigherPlayerBulletSpeed, bulletSpeedDifference = 1.2f }),
                    Asset<EnemyBulletSpeedModifier>(new { type = Mod.LowerEnemyBulletSpeed, bulletSpeedDifference = 0.8f }),
                    Asset<AllBulletSpeedModifier>(new { type = Mod.HigherAllBulletSpeed, bulletSpeedDifference = 1.1f }),
                    Asset<DarknessModifier>(new { type = Mod.LightsOut }),
                    Asset<DashCooldownModifier>(new { type = Mod.LowerDashCooldown, CooldownDifference = -1f }),
                    Asset<PlayerBulletDamageModifier>(new { type = Mod.LowerPlayerDamage, bulletDifference = 0.8f }),
                    Asset<EnemyBulletDamageModifier>(new { type = Mod.HigherEnemyDamage, bulletDifference = 1.2f }),
                    Asset<AllBulletDamageModifier>(new { type = Mod.HigherAllDamage, bulletDifference = 1.1f }),
                    Asset<EnemyThinkingTimeModifier>(new { type = Mod.HigherEnemyThinkingTime, thinkingTimeDifference = 0.05f, minimumThinkingTimeAllowed = 0.05f }),
                },
                SpawningAreas = new[] { new Rect(-9, 2, 4, 3), new Rect(5, 2, 4, 3) },
                spawnPointPlayer = new Vector2(0, -3),
            });
            // The HUD is built last, after the Game object.
            MakeHud();
        }

        static void MakeCamera()
        {
            // The MainCamera tag is what Camera.main, which Host uses for the pointer, looks for.
            var camera = Make("Main Camera", null, 0, 0, typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            // orthographicSize 7 shows 7 units above and below the centre, so y runs from -7 to 7
            // and just covers the walls.
            Set(camera.GetComponent<Camera>(), new { orthographicSize = 7f });
        }

        static GameObject MakePlayer(WeaponSettings weapon, BulletSettings bullets, GameObject bullet)
        {
            // The player starts at (0,-3). Weapon has to be among these components, because
            // MakeGun writes into it.
            var player = Make("Player", null, 0, -3, typeof(SpriteRenderer), typeof(AudioSource), typeof(Rigidbody2D), typeof(CircleCollider2D),
                typeof(LineRenderer), typeof(PlayerController), typeof(Weapon), typeof(LaserPointer));
            player.tag = "Player";
            player.layer = k_Player;
            // The gun sits 0.7 above the player's centre; the enemy's sits 0.6 above its own.
            var gun = MakeGun(player, 0.7f);
            Set(player.GetComponent<SpriteRenderer>(), new { sprite = Blank("Idle") });
            Set(player.GetComponent<AudioSource>(), new { clip = Clip("step") });
            Set(player.GetComponent<CircleCollider2D>(), new { radius = 0.4f });
            Set(player.GetComponent<PlayerController>(), new
            {
                spriteRender = player.GetComponent<SpriteRenderer>(),
                audioSource = player.GetComponent<AudioSource>(),
                sprites = new[] { Blank("sprites0"), Blank("sprites1") },
            });
            Set(player.GetComponent<Weapon>(), new
            {
                isPlayer = true,
                currentSettings = weapon,
                spawnPoint = gun.transform,
                toShoot = bullet,
                bulletSettings = bullets,
            });
            // GetMask depends on the layer names set in Register: Wall 12 and Enemy 10 give 4096 +
            // 1024 = 5120.
            Set(player.GetComponent<LaserPointer>(), new { laserRenderer = player.GetComponent<LineRenderer>(), layerMask = (LayerMask)LayerMask.GetMask("Wall", "Enemy"), startPoint = gun });
            return player;
        }

        /// <summary>
        /// The weapon's spawn point, with its muzzle sprite, light and particles.
        /// </summary>
        static GameObject MakeGun(GameObject holder, float y)
        {
            // The muzzle sprite starts disabled and its light starts at 0.
            var gun = Make("SpawnPoint", holder, 0, y, typeof(SpriteRenderer), typeof(Light2D), typeof(ParticleSystem));
            Set(gun.GetComponent<SpriteRenderer>(), new { enabled = false });
            Set(gun.GetComponent<Light2D>(), new { intensity = 0f });
            // The holder must already have a Weapon, since this fills its particle, light and
            // muzzle members.
            Set(holder.GetComponent<Weapon>(), new
            {
                m_ParticleSystem = gun.GetComponent<ParticleSystem>(),
                light2D = gun.GetComponent<Light2D>(),
                muzzles = new[] { Blank("muzzles0"), Blank("muzzles1") },
            });
            return gun;
        }

        static GameObject MakeEnemy(GameObject prefabs, GameObject[] drops)
        {
            var enemy = Make("Enemy", prefabs, 0, 0, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(AudioSource), typeof(EnemyControl),
                typeof(EnemyMovement), typeof(Weapon), typeof(EnemyShooting), typeof(SteeringBehaviorBase), typeof(FollowPathBehavior), typeof(WanderBehavior));
            enemy.layer = k_Enemy;
            // The death template lives under Prefabs, not under the enemy.
            var death = Make("EnemyDeath", prefabs, 0, 0, typeof(SpriteRenderer), typeof(TimedDeath));
            Set(death.GetComponent<TimedDeath>(), new { lifespan = 0.5f });
            Set(enemy.GetComponent<CircleCollider2D>(), new { radius = 0.4f });
            Set(enemy.GetComponent<EnemyControl>(), new { deathAnim = death, drops, dropProbab = 1f });
            // Wall 12 and Player 9 give 4096 + 512 = 4608.
            Set(enemy.GetComponent<EnemyMovement>(), new { blockingLayers = (LayerMask)LayerMask.GetMask("Wall", "Player"), shootingDistance = 7f });
            // The anonymous object is built before Set runs, so MakeGun's own Set on this Weapon
            // comes first. The two write different members, so neither undoes the other. Members
            // not named here, such as isPlayer, keep their defaults.
            Set(enemy.GetComponent<Weapon>(), new
            {
                currentSettings = Asset<WeaponSettings>(new { bulletsPerBurst = 1, burstsPerShot = 1, burstDelay = 0.1f, fireDelay = 1f, spreadAngle = 10f, audioClip = Clip("enemyShot") }),
                spawnPoint = MakeGun(enemy, 0.6f).transform,
                toShoot = MakeBullet(prefabs, "EnemyBullet", "EnemyBullet", k_EnemyBullet),
                bulletSettings = Asset<BulletSettings>(new { bulletSpeed = 0.01f, damage = 1 }),
            });
            // The path is an empty array, not null.
            Set(enemy.GetComponent<FollowPathBehavior>(), new { lookAhead = 1f, path = new Vector2[0] });
            return enemy;
        }

        static GameObject MakeBullet(GameObject prefabs, string name, string tag, int layer)
        {
            // Bullet templates differ only in name, tag and layer; the layer decides their
            // collisions through the pairs ignored in Register.
            var bullet = Make(name, prefabs, 0, 0, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Bullet));
            bullet.tag = tag;
            bullet.layer = layer;
            Set(bullet.GetComponent<CircleCollider2D>(), new { radius = 0.1f });
            return bullet;
        }

        static GameObject MakePickup<T>(GameObject prefabs, object fields) where T : IPickUp
        {
            // The object is named after T, e.g. WeaponPickUp. T is added last with AddComponent so
            // that Set writes into it, and an empty fields object sets nothing.
            var pickup = Make(typeof(T).Name, prefabs, 0, 0, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(AudioSource));
            Set(pickup.GetComponent<AudioSource>(), new { clip = Clip("pickup") });
            Set(pickup.AddComponent<T>(), fields);
            return pickup;
        }

        static GameObject MakeObstacle(GameObject prefabs, string name, float size, GameObject dust)
        {
            var obstacle = Make(name, prefabs, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Obstacle));
            obstacle.layer = k_Wall;
            // The offset (size-1)/2 keeps the box's lower-left corner where a size 1 box has it.
            // Size 1 gives offset 0 and a box from -0.5 to 0.5; size 2 gives offset 0.5 and a box
            // from -0.5 to 1.5.
            Set(obstacle.GetComponent<BoxCollider2D>(), new { size = new Vector2(size, size), offset = new Vector2(size - 1, size - 1) / 2 });
            Set(obstacle.GetComponent<Obstacle>(), new { spawnAnim = dust });
            return obstacle;
        }

        static void MakeHud()
        {
            // HUD, HUDSingleton and Pause share one object, and the bars, texts, pause buttons and
            // mod images become its children.
            var hud = Make("HUD", null, 0, 0, typeof(HUD), typeof(HUDSingleton), typeof(Pause));
            // Bars are parented without keeping their world position and are given a 200 by 20
            // rect.
            RectTransform Bar(string name)
            {
                var bar = new GameObject(name, typeof(RectTransform), typeof(Image));
                bar.transform.SetParent(hud.transform, false);
                ((RectTransform)bar.transform).rect = new Rect(0, 0, 200, 20);
                return (RectTransform)bar.transform;
            }
            var score = Make("Score", hud, 0, 0, typeof(TextMeshProUGUI));
            score.GetComponent<TextMeshProUGUI>().text = "0";
            var loading = Make("LoadingScreen", hud, 0, 0, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            var pauseMenu = Make("PauseMenu", hud, 0, 0, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            // The loading screen and the pause menu start invisible and let clicks through; Host
            // prints their alpha.
            Set(loading, new { alpha = 0f, blocksRaycasts = false, interactable = false });
            Set(pauseMenu, new { alpha = 0f, blocksRaycasts = false, interactable = false });
            // Set returns its target, so pause is the Pause component with pauseMenu already set.
            var pause = Set(hud.GetComponent<Pause>(), new { pauseMenu });
            Button(pauseMenu.gameObject, "Resume", pause.UnpauseGame);
            Button(pauseMenu.gameObject, "Menu", pause.ReturnToMainMenu);
            Button(pauseMenu.gameObject, "Quit", hud.AddComponent<GameQuit>().KillApplication);
            // Mod1 to Mod4 fill HUD's mod1 to mod4 in order.
            var mods = Enumerable.Range(1, 4).Select(i => Make("Mod" + i, hud, 0, 0, typeof(Image))).ToArray();
            var component = Set(hud.GetComponent<HUD>(), new
            {
                hpb = Bar("HpBar"),
                dash = Bar("DashBar"),
                score,
                mod1 = mods[0],
                mod2 = mods[1],
                mod3 = mods[2],
                mod4 = mods[3],
                loadingScreen = loading,
                pauser = pause,
                flashDashBarColor = Color.white,
            });
            // GetFields without flags returns only public fields, so each public Sprite field of
            // HUD gets a blank sprite named after the field.
            foreach (var field in typeof(HUD).GetFields().Where(field => field.FieldType == typeof(Sprite)))
            {
                field.SetValue(component, Blank(field.Name));
            }
        }

        static GameObject Make(string name, GameObject parent, float x, float y, params Type[] components)
        {
            var go = new GameObject(name, components);
            // A null parent leaves the object at the root; passing false keeps x and y as local
            // coordinates.
            go.transform.SetParent(parent?.transform, false);
            go.transform.localPosition = new Vector3(x, y);
            return go;
        }

        /// <summary>
        /// Host finds buttons by name, so when a name repeats in one scene, only the first match is
        /// reached.
        /// </summary>
        static void Button(GameObject parent, string name, UnityAction onClick) =>
            Make(name, parent, 0, 0, typeof(Button)).GetComponent<Button>().onClick.AddListener(onClick);

        /// <summary>
        /// Assets are ScriptableObject instances made in memory, with fields set through Set.
        /// </summary>
        static T Asset<T>(object fields) where T : ScriptableObject => Set(ScriptableObject.CreateInstance<T>(), fields);
        static Sprite Blank(string name) => new Sprite { name = name };
        /// <summary>
        /// Every clip gets the same length, 0.3.
        /// </summary>
        static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.3f };

        /// <summary>
        /// Sets fields and properties by name, public or not, as Unity's serializer does; an array
        /// fills a list.
        /// </summary>
        static T Set<T>(T target, object fields)
        {
            // Each property name of the anonymous object is looked up from the target's own type
            // up through its base types. The first type that declares it wins, and a name found
            // nowhere is skipped silently.
            foreach (var property in fields.GetType().GetProperties())
            {
                var value = property.GetValue(fields);
                for (var type = target.GetType(); type != null; type = type.BaseType)
                {
                    var field = type.GetField(property.Name, k_Any);
                    var member = type.GetProperty(property.Name, k_Any);
                    // When a type has both a field and a property of that name, the field is used.
                    var memberType = field?.FieldType ?? member?.PropertyType;
                    if (memberType == null)
                    {
                        continue;
                    }
                    // An array bound for a non-array member is passed to that member type's
                    // constructor. For example, an AudioClip[] for a List<AudioClip> member builds
                    // the list from it; a type with no such constructor throws.
                    value = value is Array array && !memberType.IsArray ? Activator.CreateInstance(memberType, array) : value;
                    if (field != null)
                    {
                        field.SetValue(target, value);
                    }
                    else
                    {
                        member.SetValue(target, value);
                    }
                    // The loop stops at the first match, so a base-type member of the same name is
                    // never set.
                    break;
                }
            }
            return target;
        }
    }
}
