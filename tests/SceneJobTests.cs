/*
 * Drives the game through the Play helper and checks the fields of the status it returns, along
 * with live components and private fields read by reflection. Play.Run starts a sequence of steps
 * and Play.Then continues it. Each later check in a test therefore depends on the state the
 * earlier steps left behind. Play.Level is used where a test needs a level that is already
 * running, and the last test drives frames through Engine itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using Xunit;

/// <summary>
/// The menu, the level start and the player's own jobs, by their numbers in DESIGN.md.
/// </summary>
public class SceneJobTests
{
    /// <summary>
    /// Being expression-bodied, this is looked up on every read, so it always follows the player
    /// object the game holds at that moment.
    /// </summary>
    static PlayerController Player => Game.Instance.Player.GetComponent<PlayerController>();

    [Fact]
    public void Job1PlayLoadsTheGame()
    {
        Assert.Equal("1", Play.Run("1", "click Play").Field("scene"));
    }

    [Fact]
    public void Job2QuitEndsTheProgram()
    {
        Play.Run("1", "click Quit");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void Job3OptionsShowsTheMixerValuesAndSetsTheMixer()
    {
        var status = Play.Run("1", "click Options");
        // A zero slider is reported as 0.00(off) rather than as a plain level.
        Assert.Equal(("on", "1.00", "0.50", "0.00(off)"), (status.Field("options"), status.Field("Master"), status.Field("Music"), status.Field("Effects")));
        // Music at 0.1 shows as -20.0 on the mixer, which matches 20·log10(0.1) decibels, and
        // Master at 1.00 gives 0.0 by the same rule. The second click closes the panel.
        status = Play.Then("slide Music 0.1", "click Options");
        Assert.Equal(("off", "Master:0.0,Music:-20.0"), (status.Field("options"), status.Field("mixer")));
    }

    [Fact]
    public void Job4LevelStartResetsAtHalfFadeThenSpawnsAndPlaysMusic()
    {
        var status = Play.Run("1", "click Play", "40 W");
        // With the fade past half way, the mods and obstacles are expected to be still empty and
        // the player still above zero, so the test expects the reset not to have happened yet.
        Assert.InRange(status.Number("loading"), 0.5f, 1);
        Assert.Equal(("none,none,none,none", "0"), (status.Field("mods"), status.Field("obstacles")));
        Assert.True(status.Number("player", 1) > 0);
        // Clearing the settings lets the later Assert.Same show that the reset put the default
        // weapon back.
        Game.Instance.Player.GetComponent<Weapon>().currentSettings = null;
        status = Play.Then("9");
        // Obstacles may appear a few frames late, so up to ten single steps are taken until the
        // count leaves zero.
        for (int i = 0; i < 10 && status.Field("obstacles") == "0"; i++)
        {
            status = Play.Then("1");
        }
        Assert.Equal(("0.00,-3.00", "10"), (status.Field("player"), status.Field("obstacles")));
        Assert.DoesNotContain("none", status.Field("mods"));
        Assert.True(Game.Instance.Player.transform.up == Vector3.up);
        Assert.Equal(Game.Instance.baseMaxHP, Player.Health);
        Assert.Same(Game.Instance.defaultWeapon, Game.Instance.Player.GetComponent<Weapon>().currentSettings);
        status = Play.Then("150");
        // m_currentLevel is private, so it is read by reflection; the 150 extra steps let the fade
        // finish at 0.00.
        var level = typeof(Game).GetField("m_currentLevel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Instance);
        Assert.Equal(("0.00", 0), (status.Field("loading"), level));
        Assert.True(Game.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.StartsWith("2:", status.Field("enemies"));
    }

    [Fact]
    public void Job6MoveWalksWithSpritesAndStepsUntilAWallAndIdlesWhenStill()
    {
        Play.Level();
        var status = Play.Then("5 S");
        // Five S steps take the player from its start at y -3 to below -3.5.
        Assert.True(status.Number("player", 1) < -3.5f);
        Assert.StartsWith("sprites", Player.spriteRender.sprite.name);
        Assert.True(Player.audioSource.isPlaying);
        status = Play.Then("60 S");
        // Sixty more steps would carry it much further, so holding y between -6 and -5 shows that
        // a wall stopped it.
        Assert.InRange(status.Number("player", 1), -6, -5);
        Play.Then("1");
        Assert.Equal("Idle", Player.spriteRender.sprite.name);
    }

    [Fact]
    public void Job7AimFacesThePointerAndTheLaserEndsOnTheFirstHit()
    {
        Play.Level();
        // The pointer at 0,-5 lies straight below the player at 0,-3, so up turns to -up, and the
        // laser's end is expected further on at 0,-6.
        var status = Play.Then("1 @0,-5");
        Assert.True(Game.Instance.Player.transform.up == -Vector3.up);
        Assert.Equal((0, -6), (status.Number("laser"), status.Number("laser", 1)));
    }

    [Fact]
    public void Job8DashGoesAlongTheLastMoveOncePerCooldown()
    {
        Play.Level();
        // The last move before reading x is sideways with D, so the dash should run along x.
        var x = Play.Then("10 S", "2 D").Number("player");
        var status = Play.Then("1 Space", "10");
        Assert.Equal(x + Game.Instance.baseDashDistance, status.Number("player"), 1);
        Assert.True(status.Number("dash") < 0.5f);
        // A second press during the cooldown is expected to leave the player at x+5 rather than
        // move it again.
        Assert.Equal(x + 5, Play.Then("1 Space", "10").Number("player"), 1);
        Assert.Equal("1.00", Play.Then("150").Field("dash"));
        var y = Play.Then("60 S", "5").Number("player", 1);
        // After walking down into the wall, a dash along that last move must leave y unchanged.
        Assert.Equal(y, Play.Then("1 Space", "10").Number("player", 1));
    }

    [Fact]
    public void Job16ModifiersShowTheirIconsAndDarknessSwapsTheLights()
    {
        var status = Play.Level();
        var active = (AModifier[])typeof(Game).GetField("currentlyActiveModifiers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Instance);
        // Each modifier's type, cast to int, indexes modMap, and the order must match the
        // comma-separated mods field.
        Assert.Equal(active.Select(m => HUD.Instance.modMap[(int)m.type].name), status.Field("mods").Split(','));
        Assert.Equal(active.Any(m => m is DarknessModifier) ? "0.00/1.00" : "1.00/0.00", status.Field("lights"));
    }

    [Fact]
    public void Job17PauseResumesAndReturnsToAMenuWhoseNewGameRuns()
    {
        Play.Level();
        // The tuple is built left to right, so the pause check runs before the extra step whose
        // timescale is read as 0.00.
        Assert.Equal(("1.00", "0.00"), (Play.Then("10 Escape").Field("pause"), Play.Then("1").Field("timescale")));
        Assert.Equal("1.00", Play.Then("click Resume").Field("timescale"));
        var status = Play.Then("10 Escape", "click Menu");
        // Back in scene 0, the panel is closed and the mixer shows the same defaults as in Job3.
        Assert.Equal(("0", "off", "1.00", "0.50", "0.00(off)"), (status.Field("scene"), status.Field("options"), status.Field("Master"), status.Field("Music"), status.Field("Effects")));
        status = Play.Then("1", "click Play", "100");
        // A new game from this menu must reach 10 obstacles again.
        Assert.Equal(("1", "10"), (status.Field("scene"), status.Field("obstacles")));
    }

    [Fact]
    public void Job18ObstaclesSpawnApartAndClearOfThePlayerWithAPassingSpawnAnimation()
    {
        // After 52 steps the spawn particles are still alive; 150 steps later they must all be
        // gone.
        Play.Run("1", "click Play", "52");
        Assert.NotEmpty(Object.FindObjectsOfType<TimedParticle>());
        Play.Then("150");
        Assert.Empty(Object.FindObjectsOfType<TimedParticle>());
        // No obstacle may be within 2 units on both axes of the player's start at 0,-3.
        Assert.All(Object.FindObjectsOfType<Obstacle>(), o => Assert.False(Mathf.Abs(o.transform.position.x) < 2 && Mathf.Abs(o.transform.position.y + 3) < 2));
        // Each collider becomes a world Rect whose corner is the position plus the offset, minus
        // half the size.
        var boxes = Object.FindObjectsOfType<Obstacle>().Select(o => o.GetComponent<BoxCollider2D>())
            .Select(b => new Rect(b.transform.position.x + b.offset.x - b.size.x / 2, b.transform.position.y + b.offset.y - b.size.y / 2, b.size.x, b.size.y)).ToList();
        Assert.Equal(10, boxes.Count);
        Assert.Contains(Object.FindObjectsOfType<Obstacle>(), o => o.CompareTag("BigObstacle"));
        // Each box must overlap exactly one box, itself. The comparisons are strict, so boxes
        // whose edges only meet still count as apart.
        Assert.All(boxes, a => Assert.Single(boxes, b => a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax));
    }

    [Fact]
    public void Job19ShadowsOneCasterPerCompositePathRebuiltOnAwake()
    {
        Play.Run("1", "click Play");
        var walls = Object.FindObjectOfType<CompositeCollider2D>();
        // Awake is called directly to rebuild the casters on the walls that are already loaded.
        walls.GetComponent<TilemapShadowCaster2D>().Awake();
        var casters = walls.GetComponentsInChildren<ShadowCaster2D>();
        var shapePath = typeof(ShadowCaster2D).GetField("m_ShapePath", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal(4, walls.pathCount);
        Assert.Equal(walls.pathCount, casters.Length);
        for (int i = 0; i < casters.Length; i++)
        {
            var path = new List<Vector2>();
            walls.GetPath(i, path);
            // Each caster's private m_ShapePath must equal its path point for point, widened to
            // Vector3 with z of 0.
            Assert.Equal(path.Select(p => (Vector3)p), (Vector3[])shapePath.GetValue(casters[i]));
            Assert.True(casters[i].selfShadows);
        }
    }

    [Fact]
    public void Job21HealthbarTestDrivesTheHud()
    {
        Play.Level();
        // The healthbartest object is live for the next 60 steps and is expected to set the HUD
        // values checked below.
        new GameObject("Check", typeof(healthbartest));
        var status = Play.Then("60");
        // hp is a fraction, 50 over baseMaxHP, allowing a little slack below and more above.
        Assert.InRange(status.Number("hp"), 50f / Game.Instance.baseMaxHP - 0.01f, 50f / Game.Instance.baseMaxHP + 0.1f);
        Assert.Equal("higherPlayerBulletSpeed,higherEnemyHealth,lowerPlayerBulletSpeed,higherEnemyMovementSpeed", status.Field("mods"));
        Assert.True(status.Number("dash") < 0.2f && status.Number("score") > 50);
    }

    [Fact]
    public void Job22InputTestMovesByTheInputAndRecoloursOnlyWhenPerformed()
    {
        // This test bypasses Play and advances frames through Engine directly.
        Engine.Reset();
        var mover = new GameObject("Mover", typeof(SpriteRenderer), typeof(MeshRenderer), typeof(InputTest));
        var input = mover.GetComponent<InputTest>();
        input.OnMovement(new InputAction.CallbackContext(true, new Vector2(1, 2)));
        // With false as the first argument the action is expected not to count, so the colour must
        // stay white.
        input.OnAction(new InputAction.CallbackContext(false, null));
        for (int i = 0; i < 50; i++)
        {
            Engine.Frame();
        }
        Assert.True(mover.transform.position == new Vector3(1, 2));
        Assert.Equal(Color.white, mover.GetComponent<SpriteRenderer>().color);
        input.OnAction(new InputAction.CallbackContext(true, null));
        for (int i = 0; i < 15; i++)
        {
            Engine.Frame();
        }
        Assert.NotEqual(Color.white, mover.GetComponent<SpriteRenderer>().color);
        // The mesh material must carry the same new colour as the sprite.
        Assert.Equal(mover.GetComponent<SpriteRenderer>().color, mover.GetComponent<MeshRenderer>().material.color);
    }
}
