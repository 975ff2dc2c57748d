/*
 * Runs the game scene end to end under xUnit. Each test starts a level through Play, places
 * enemies or changes health and fields, then steps frames with Engine.Frame or a Play.Then script.
 * It then asserts on Game.Instance, the components and the status fields that Play returns.
 * ShootAt, DropOnPlayer and EnemyShot set up a hit, a pickup and a flying enemy bullet for the
 * tests that need one. All tests act on the one static Game.Instance and Engine, so they rely on
 * the assembly attribute in RuleTests that runs tests one at a time.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>
/// The fights of the game scene, by their job numbers in DESIGN.md.
/// </summary>
public class CombatJobTests
{
    /// <summary>
    /// Looked up on every use rather than kept, so each read follows Game.Instance as it stands at
    /// that moment.
    /// </summary>
    static GameObject Player => Game.Instance.Player;
    static PlayerController Controller => Player.GetComponent<PlayerController>();
    /// <summary>
    /// Searched on every call, so an enemy destroyed in an earlier frame drops out; the order of
    /// this array decides what Enemies[0] and Enemies[1] pick.
    /// </summary>
    static EnemyControl[] Enemies => Object.FindObjectsOfType<EnemyControl>();

    /// <summary>
    /// The condition is checked before each frame, so at most count frames run, and none if it
    /// already holds; Frames(500, () =&gt; Enemies.Length &gt; 0) stops right after the first frame
    /// that leaves an enemy standing.
    /// </summary>
    static void Frames(int count, System.Func<bool> until = null)
    {
        for (int i = 0; i < count && (until == null || !until()); i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Puts the enemy ahead of the player, out of reach of what it drops, and fires at it until a
    /// shot hits (or five shots missed).
    /// </summary>
    static void ShootAt(EnemyControl enemy, float x = 0, float y = 2.5f)
    {
        var health = enemy.health;
        // The loop ends on the first change in health, so a shot that hit is never followed by
        // another.
        for (int i = 0; i < 5 && enemy.health == health; i++)
        {
            // Waits at most 30 frames for the weapon to be ready before each try.
            Frames(30, () => Player.GetComponent<Weapon>().canShoot);
            // The enemy is placed again on every try, because it may have moved since the last
            // one.
            enemy.transform.position = Player.transform.position + new Vector3(x, y);
            // The aim is twice the offset, a point beyond the enemy on the same line: with the
            // default (0, 2.5) the mouse goes 5 above the player.
            var aim = Player.transform.position + new Vector3(x, y) * 2;
            // FormattableString.Invariant keeps a dot as the decimal sign whatever the culture, so
            // the coordinates in the script read back the same.
            Play.Then(FormattableString.Invariant($"1 Mouse0 @{aim.x},{aim.y}"), "6");
        }
    }

    /// <summary>
    /// One of the enemy's drops (BulletTIme, FreezePickUp, BlankPickUp, WeaponPickUp) on the player.
    /// </summary>
    static T DropOnPlayer<T>(int index) where T : IPickUp
    {
        var prefab = Game.Instance.EnemyTypes[0].GetComponent<EnemyControl>().drops[index];
        Controller.Health = 1000;
        // Placed half a unit above the player and then given two frames, so the pickup overlaps
        // the player and has acted by the time it is returned; its object can outlive the effect
        // with its parts turned off, as Job15BulletTime checks.
        var pickup = Object.Instantiate(prefab, Player.transform.position + new Vector3(0, 0.5f), Quaternion.identity);
        Frames(2);
        return pickup.GetComponent<T>();
    }

    /// <summary>
    /// A shot from an enemy put in a far corner, so that the bullet flies for a while.
    /// </summary>
    static Bullet EnemyShot()
    {
        Enemies[0].transform.position = new Vector3(-8, 5);
        Enemies[0].GetComponent<Weapon>().ShootOneBurst();
        // Takes the last entry of AllEnemyBullets as a bullet of this burst, which holds while new
        // bullets are appended at the end.
        return Game.Instance.AllEnemyBullets.Last();
    }

    [Fact]
    public void Job5EnemiesSpawnInsideTheAreasAtMostTheScreenCapUntilTheCountIsSpent()
    {
        Play.Run("1", "click Play");
        var game = Game.Instance;
        // Set by reflection so that this level has exactly three enemies to spawn.
        typeof(Game).GetProperty("MinEnemies").SetValue(game, 3);
        typeof(Game).GetProperty("MaxEnemies").SetValue(game, 3);
        Frames(500, () => Enemies.Length > 0);
        // Three are due, but only two stand at once.
        Assert.Equal(2, Enemies.Length);
        // Each enemy must lie at least 0.5 inside the bounds of one spawning area.
        Assert.All(Enemies, e => Assert.Contains(game.SpawningAreas, area =>
            e.transform.position.x >= area.xMin + 0.5f && e.transform.position.x <= area.xMax - 0.5f
            && e.transform.position.y >= area.yMin + 0.5f && e.transform.position.y <= area.yMax - 0.5f));
        // With three due and two on screen, removing one lets the third come in, so two remain;
        // the next two removals leave 1 and then 0 once the count is spent.
        foreach (var expected in new[] { 2, 1, 0 })
        {
            // The game is told of the removal before the object is destroyed; the two frames give
            // the spawn and the destroy time to happen before counting.
            game.RemoveEnemy(Enemies[0].gameObject);
            Object.Destroy(Enemies[0].gameObject);
            Frames(2);
            Assert.Equal(expected, Enemies.Length);
        }
    }

    [Fact]
    public void Job9ShootFiresBurstsWithSpreadEffectsAndShakeOncePerPressUnlessAutomatic()
    {
        Play.Level();
        var weapon = Player.GetComponent<Weapon>();
        var camera = Camera.main.transform.position;
        // One click aimed straight up fires a burst of three player bullets, each pointing a
        // different way.
        Assert.Equal("3", Play.Then("1 Mouse0 @0,5").Field("playerbullets"));
        Assert.Equal(3, Object.FindObjectsOfType<Bullet>().Where(b => b.CompareTag("Bullet")).Select(b => b.transform.up).Distinct().Count());
        Assert.True(weapon.spawnPoint.GetComponent<SpriteRenderer>().enabled && weapon.m_ParticleSystem.isPlaying && Player.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, weapon.light2D.intensity);
        Assert.True(Camera.main.transform.position != camera);
        Play.Then("6");
        Assert.Equal(0, weapon.light2D.intensity);
        Play.Then("7");
        Assert.Equal(1, weapon.light2D.intensity);
        Play.Then("20");
        // After 20 more frames the shake is over and the camera is back exactly where it started.
        Assert.True(Camera.main.transform.position == camera);
        // Holding the button for 40 frames leaves a weapon that is not automatic ready again, as
        // one press gives one burst; with Automtic set, the held button keeps firing, so canShoot
        // is false at the end.
        Play.Then("40 Mouse0");
        Assert.True(weapon.canShoot);
        Controller.Automtic = true;
        Play.Then("40 Mouse0");
        Assert.False(weapon.canShoot);
    }

    [Fact]
    public void Job10BulletsFlyGoOnAHitAndHurtEnemiesOrThePlayer()
    {
        Play.Level();
        Play.Then("1 Mouse0 @0,-5");
        var bullet = Game.Instance.AllPlayerBullets[0];
        var from = bullet.transform.position;
        Frames(1);
        // One frame moves a player bullet by playerBulletSpeed times the weapon's bulletSpeed, to
        // three decimals.
        Assert.Equal(Game.Instance.playerBulletSpeed * bullet.currentSettings.bulletSpeed, (bullet.transform.position - from).magnitude, 3);
        Frames(10);
        // A downward shot at no enemy is gone from AllPlayerBullets within ten frames.
        Assert.Empty(Game.Instance.AllPlayerBullets);
        var enemy = Enemies[0];
        var health = enemy.health;
        ShootAt(enemy);
        // The health lost must be a whole multiple of twice playerBulletDamage cast to int: with a
        // damage of 15, a loss of 30 or 60 passes.
        Assert.Equal(0, (health - enemy.health) % (int)(2 * Game.Instance.playerBulletDamage));
        Assert.True(enemy.health < health);
        Controller.Health = Game.Instance.baseMaxHP;
        // Enemy fire has up to 500 frames to land a hit, and the loss must be a whole number of
        // enemyBulletDamage.
        Frames(500, () => Controller.Health < Game.Instance.baseMaxHP);
        Assert.Equal(0, (Game.Instance.baseMaxHP - Controller.Health) % (int)Game.Instance.enemyBulletDamage);
        Frames(50);
        Assert.True(HUD.Instance.hpb.localScale.x < 1);
    }

    [Fact]
    public void Job11EnemiesSearchAFiringPositionThenFaceAndShootAndSeekSteersToItsTarget()
    {
        Play.Level();
        var enemy = Enemies[0];
        var movement = enemy.GetComponent<EnemyMovement>();
        var follow = enemy.GetComponent<FollowPathBehavior>();
        // Placed in a far corner so the enemy has to travel to a firing position.
        enemy.transform.position = new Vector3(-9, 5);
        Play.Then("1");
        Assert.Equal((1f, 0f), (follow.weight, enemy.GetComponent<WanderBehavior>().weight));
        Assert.True(movement.IsGoodPosition(follow.path.Last()));
        // Up to 300 frames to arrive at a spot that IsGoodPosition accepts.
        Frames(300, () => movement.IsGoodPosition(enemy.transform.position));
        Assert.True(movement.IsGoodPosition(enemy.transform.position));
        Frames(30);
        Assert.Equal(0f, follow.weight);
        // A dot product above 0.9 means the enemy's up vector points within about 26 degrees of
        // the player.
        Assert.True(Vector2.Dot(enemy.transform.up, (Player.transform.position - enemy.transform.position).normalized) > 0.9f);
        Assert.False(enemy.GetComponent<Weapon>().canShoot);
        var wander = enemy.GetComponent<WanderBehavior>().GetSteering(null).linear;
        Assert.Equal(Game.Instance.enemyBaseAcceleration, wander.magnitude, 3);
        Assert.True(Vector2.Dot(wander, enemy.transform.up) > 0);
        // The seeker stays at the origin and the target is at (3, 4), five units away, so the
        // steering must be the unit direction (0.6, 0.8) times enemyBaseAcceleration.
        var seek = new GameObject("Seeker", typeof(SeekBehavior)).GetComponent<SeekBehavior>();
        seek.target = new GameObject("Target");
        seek.target.transform.position = new Vector3(3, 4);
        Assert.True(seek.GetSteering(null).linear == new Vector2(0.6f, 0.8f) * Game.Instance.enemyBaseAcceleration);
    }

    [Fact]
    public void Job12EnemyDeathCountsTheScoreUpDropsByChanceAndAnimates()
    {
        Play.Level();
        Enemies[0].health = 1;
        Enemies[1].health = 1;
        // With no drop chance for the second enemy, every pickup found comes from the first kill.
        Enemies[1].dropProbab = 0;
        ShootAt(Enemies[0]);
        Assert.Single(Enemies);
        Assert.Single(Object.FindObjectsOfType<TimedDeath>());
        Assert.Single(Object.FindObjectsOfType<IPickUp>());
        // One frame after the kill, the score is between 1 and 24, still counting up toward its
        // final value.
        Assert.InRange(Play.Then("1").Number("score"), 1, 24);
        // This shot goes to the right of the player rather than above, away from where the first
        // kill's pickup lies.
        ShootAt(Enemies[0], 2.5f, 0);
        Assert.Empty(Enemies);
        Assert.Single(Object.FindObjectsOfType<IPickUp>());
        // After 100 frames the two kills have counted the score up to 50, and the death animations
        // are gone.
        Assert.Equal("50", Play.Then("100").Field("score"));
        Assert.Empty(Object.FindObjectsOfType<TimedDeath>());
    }

    [Fact]
    public void Job13LevelEndStartsTheNextLevelWithItsEnemies()
    {
        Play.Level();
        Enemies[0].health = Enemies[1].health = 1;
        ShootAt(Enemies[0]);
        ShootAt(Enemies[0], 2.5f, 0);
        // Killing both enemies ends the level, and one frame later the loading value is already
        // above 0.
        Assert.True(Play.Then("1").Number("loading") > 0);
        // Both kills dropped a pickup, and the level end clears them within 50 frames.
        Assert.Equal(2, Object.FindObjectsOfType<IPickUp>().Length);
        Frames(50);
        Assert.Empty(Object.FindObjectsOfType<IPickUp>());
        var status = Play.Then("150");
        // 150 frames later the score stays at 50, and the part of the enemies field before the
        // colon reads 2.
        Assert.Equal(("50", "2"), (status.Field("score"), status.Field("enemies").Split(':')[0]));
    }

    [Fact]
    public void Job14PlayerDeathZeroesTheScoreAndRestartsBehindADoubleFade()
    {
        Play.Level();
        // Adding 25 points makes the reset to 0 visible; with health 1, the first enemy hit kills
        // the player.
        Game.Instance.AddScore(25);
        Controller.Health = 1;
        Frames(500, () => Controller.Health <= 0);
        Assert.Equal(0, Game.Instance.Score);
        var status = Play.Then("75");
        // 75 frames after the death, the fade is between 0.5 and 0.99 and the player is still
        // dead.
        Assert.InRange(status.Number("loading"), 0.5f, 0.99f);
        Assert.True(Controller.Health <= 0);
        status = Play.Then("30");
        // 30 frames later the player stands at (0, −3) with full health, and the score stays 0 in
        // the new run.
        Assert.Equal(("0.00,-3.00", Game.Instance.baseMaxHP), (status.Field("player"), Controller.Health));
        Assert.Equal("0", Play.Then("100").Field("score"));
    }

    [Fact]
    public void Job15BulletTimeSlowsTimeUntilItExpires()
    {
        Play.Level();
        var pickup = DropOnPlayer<BulletTIme>(0);
        Assert.Equal(0.5f, Time.timeScale);
        // The pickup stops colliding and hides itself while its slow time lasts, then destroys
        // itself within 310 frames.
        Assert.False(pickup.GetComponent<Collider2D>().enabled || pickup.GetComponent<SpriteRenderer>().enabled);
        Frames(310);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(pickup == null);
    }

    [Fact]
    public void Job15FreezePickUpHoldsTheEnemyBulletsForItsTime()
    {
        Play.Level();
        var bullet = EnemyShot();
        Frames(2);
        var pickup = DropOnPlayer<FreezePickUp>(1);
        var at = bullet.transform.position;
        Frames(20);
        // The frozen bullet keeps its place for 20 frames, while the pickup itself is already
        // gone.
        Assert.True(bullet.transform.position == at && pickup == null);
        Frames(140);
        // By 160 frames after the pickup, the bullet has either moved again or been destroyed.
        Assert.True(bullet == null || bullet.transform.position != at);
    }

    [Fact]
    public void Job15BlankPickUpTurnsTheEnemyBulletsIntoThePlayers()
    {
        Play.Level();
        var bullet = EnemyShot();
        var up = bullet.transform.up;
        DropOnPlayer<BlankPickUp>(2);
        // The enemy bullet turns around and takes the tag, layer 8 and colour of a player bullet.
        Assert.True(bullet.transform.up == -up);
        Assert.Equal(("Bullet", 8, Game.Instance.bulletColor), (bullet.gameObject.tag, bullet.gameObject.layer, bullet.GetComponent<SpriteRenderer>().color));
    }

    [Fact]
    public void Job15WeaponPickUpArmsTheAutomaticWeaponUntilTheLastOneExpires()
    {
        Play.Level();
        var weapon = Player.GetComponent<Weapon>();
        var first = DropOnPlayer<WeaponPickUp>(3);
        Assert.True(Controller.Automtic);
        Assert.Same(first.weapon, weapon.currentSettings);
        // Each pickup's time runs from when it is taken. The first, taken at frame 0, is gone by
        // 300. The second, taken at 150, still keeps the weapon automatic at 300 and is over by
        // 410. So a pickup lasts more than 150 and at most 260 frames.
        Frames(150);
        DropOnPlayer<WeaponPickUp>(3);
        Frames(150);
        Assert.True(first == null && Controller.Automtic);
        Frames(110);
        Assert.False(Controller.Automtic);
        Assert.Same(Game.Instance.defaultWeapon, weapon.currentSettings);
    }

    [Fact]
    public void Job16ModifiersInPlaySetTheSpeedsAndTheDamage()
    {
        Play.Level();
        var speed = Game.Instance.playerBaseAcceleration;
        var faster = ScriptableObject.CreateInstance<PlayerAccelerationModifier>();
        faster.AccelerationDifference = 10;
        faster.Apply();
        var y = Player.transform.position.y;
        Play.Then("1 W");
        // One frame holding W moves the player up by the raised acceleration times
        // Engine.FrameTime.
        Assert.Equal((speed + 10) * Engine.FrameTime, Player.transform.position.y - y, 3);
        var damage = Game.Instance.enemyBulletDamage;
        var harder = ScriptableObject.CreateInstance<EnemyBulletDamageModifier>();
        harder.bulletDifference = 3;
        harder.Apply();
        Controller.Health = 1000;
        Frames(500, () => Controller.Health < 1000);
        // bulletDifference multiplies the enemy bullet damage, so one hit takes (int)(damage × 3):
        // with a damage of 10, health goes from 1000 to 970.
        Assert.Equal(1000 - (int)(damage * 3), Controller.Health);
    }

    [Fact]
    public void Job20GameOverDestroysThePlayer()
    {
        Play.Level();
        Game.Instance.GameOver();
        Assert.Equal("none", Play.Then("1").Field("player"));
        // A second GameOver with no player left must not throw.
        Game.Instance.GameOver();
    }
}
