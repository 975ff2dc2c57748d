/*
 * Tests the game's rules on a bare Game with no scene. NewGame resets the Engine and builds a
 * Game; modifiers are applied and reverted, and Game's public fields are read back by reflection
 * against "name=value" lists. MathUtil, GetRandom and FollowPathBehavior.ProjectPoint are checked
 * on fixed inputs. The assembly attribute turns off xUnit's parallel run for every test class,
 * since all of them drive the one static Engine and Game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules the jobs rest on: the modifiers, their revert, and the math and list helpers.
/// </summary>
public class RuleTests
{
    static Game NewGame()
    {
        Engine.Reset();
        return new GameObject("Game", typeof(Game), typeof(GameSingleton)).GetComponent<Game>();
    }

    static void Set(object target, string field, object value)
    {
        var info = target.GetType().GetField(field);
        // Convert.ChangeType turns the double or int from InlineData into the field's own type,
        // such as 2.8 into a float.
        info.SetValue(target, Convert.ChangeType(value, info.FieldType));
    }

    static void Check(Game game, string expected)
    {
        foreach (var pair in expected.Split(','))
        {
            var parts = pair.Split('=');
            // Each "name=value" pair is compared with the named field, read as a float, to three
            // decimal places.
            Assert.Equal(float.Parse(parts[1]), Convert.ToSingle(typeof(Game).GetField(parts[0]).GetValue(game)), 3);
        }
    }

    /// <summary>
    /// Each row gives the modifier's field, then a difference that stays above the floor with the
    /// values it yields, then one that would pass the floor with the values it stops at. In the
    /// first row, 15 + 5 gives 20, and 15 − 20 would give −5, which stops at 1. The speed rows
    /// multiply instead: 25 × 2 = 50, while 25 × 0.001 stops at 0.1.
    /// </summary>
    [Theory]
    [InlineData(typeof(PlayerAccelerationModifier), "AccelerationDifference", 5, "playerBaseAcceleration=20", -20, "playerBaseAcceleration=1")]
    [InlineData(typeof(EnemyAccelerationModifier), "AccelerationDifference", 5, "enemyBaseAcceleration=15", -20, "enemyBaseAcceleration=1")]
    [InlineData(typeof(AllAccelerationModifier), "AccelerationDifference", -5, "playerBaseAcceleration=10,enemyBaseAcceleration=5", -12, "playerBaseAcceleration=3,enemyBaseAcceleration=1")]
    [InlineData(typeof(PlayerHPModifier), "HPDifference", 80, "baseMaxHP=180", -90, "baseMaxHP=25")]
    [InlineData(typeof(EnemyHPModifier), "HPDifference", 80, "baseMaxEnemyHP=180", -90, "baseMaxEnemyHP=25")]
    [InlineData(typeof(AllModifier), "HPDifference", 80, "baseMaxHP=180,baseMaxEnemyHP=180", -90, "baseMaxHP=25,baseMaxEnemyHP=25")]
    [InlineData(typeof(DashCooldownModifier), "CooldownDifference", 1, "baseDashCooldown=4", -2.8, "baseDashCooldown=3")]
    [InlineData(typeof(EnemyThinkingTimeModifier), "thinkingTimeDifference", 1, "enemyThinkingTime=1.1", 0.5, "enemyThinkingTime=0.1")]
    [InlineData(typeof(PlayerBulletSpeedModifier), "bulletSpeedDifference", 2, "playerBulletSpeed=50", 0.001, "playerBulletSpeed=0.1")]
    [InlineData(typeof(EnemyBulletSpeedModifier), "bulletSpeedDifference", 2, "enemyBulletSpeed=40", 0.001, "enemyBulletSpeed=0.1")]
    [InlineData(typeof(AllBulletSpeedModifier), "bulletSpeedDifference", 0.5, "playerBulletSpeed=12.5,enemyBulletSpeed=10", 0.004, "playerBulletSpeed=0.1,enemyBulletSpeed=0.1")]
    [InlineData(typeof(PlayerBulletDamageModifier), "bulletDifference", 0.5, "enemyBulletDamage=5", 0.005, "enemyBulletDamage=0.1")]
    [InlineData(typeof(EnemyBulletDamageModifier), "bulletDifference", 1.5, "enemyBulletDamage=15", 0.005, "enemyBulletDamage=0.1")]
    [InlineData(typeof(AllBulletDamageModifier), "bulletDifference", 2, "enemyBulletDamage=20,playerBulletDamage=30", 0.008, "enemyBulletDamage=0.1,playerBulletDamage=0.12")]
    public void ModifierChangesWithinTheFloorStopsAtItAndReverts(Type type, string field, double within, string expectedWithin, double past, string expectedPast)
    {
        var game = NewGame();
        var modifier = (AModifier)Activator.CreateInstance(type);
        // The starting values of the named fields come from the fresh game, so each revert is
        // checked against them.
        var before = string.Join(",", expectedWithin.Split(',').Select(pair => pair.Split('=')[0])
            .Select(name => name + "=" + Convert.ToSingle(typeof(Game).GetField(name).GetValue(game))));
        // The same modifier instance is applied twice, so the second pass also shows that the
        // first revert left nothing behind.
        foreach (var (difference, expected) in new[] { (within, expectedWithin), (past, expectedPast) })
        {
            Set(modifier, field, difference);
            modifier.Apply();
            Check(game, expected);
            modifier.Revert();
            Check(game, before);
        }
    }

    [Fact]
    public void DarknessLightsOnlyTheFlashlightUntilReverted()
    {
        var game = NewGame();
        game.flashlight = new GameObject("Flashlight", typeof(Light2D)).GetComponent<Light2D>();
        game.flashlight.intensity = 0;
        // The global light keeps Light2D's default intensity, which the revert must give back as
        // 1.
        game.globalLights.Add(new GameObject("Global", typeof(Light2D)).GetComponent<Light2D>());
        var darkness = ScriptableObject.CreateInstance<DarknessModifier>();
        darkness.Apply();
        Assert.Equal((1f, 0f), (game.flashlight.intensity, game.globalLights[0].intensity));
        darkness.Revert();
        Assert.Equal((0f, 1f), (game.flashlight.intensity, game.globalLights[0].intensity));
    }

    [Fact]
    public void RevertModifiersUndoesTwoModifiersOfOneValueLastFirst()
    {
        var game = NewGame();
        var raise = ScriptableObject.CreateInstance<PlayerHPModifier>();
        raise.HPDifference = 50;
        var lower = ScriptableObject.CreateInstance<AllModifier>();
        lower.HPDifference = -100;
        raise.Apply();
        lower.Apply();
        // From 100, the player modifier adds 50 for 150, and the all modifier takes 100 for 50.
        Assert.Equal(50, game.baseMaxHP);
        // The private list of active modifiers gets empty slots after the two, so RevertModifiers
        // must skip nulls; undoing lower and then raise goes 50 → 150 → 100.
        typeof(Game).GetField("currentlyActiveModifiers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(game, new AModifier[] { raise, lower, null, null });
        game.RevertModifiers();
        Assert.Equal(100, game.baseMaxHP);
    }

    [Fact]
    public void RevertModifiersBeforeTheFirstLevelChangesNothing()
    {
        var game = NewGame();
        // With no level begun, no modifier is active and baseMaxHP stays at 100.
        game.RevertModifiers();
        Assert.Equal(100, game.baseMaxHP);
    }

    [Fact]
    public void GetRandomReachesEveryItemAndRefusesNull()
    {
        // A fixed seed makes the 100 draws the same on every run.
        UnityEngine.Random.InitState(1);
        var list = new List<int> { 1, 2, 3 };
        var array = new[] { 4, 5, 6 };
        Assert.Equal(list, Enumerable.Range(0, 100).Select(_ => list.GetRandom()).Distinct().OrderBy(i => i));
        Assert.Equal(array, Enumerable.Range(0, 100).Select(_ => array.GetRandom()).Distinct().OrderBy(i => i));
        Assert.Throws<ArgumentNullException>(() => ((List<int>)null).GetRandom());
        Assert.Throws<ArgumentNullException>(() => ((int[])null).GetRandom());
        Assert.Throws<ArgumentOutOfRangeException>(() => new List<int>().GetRandom());
    }

    [Fact]
    public void MathUtilInterpolatesEasesAndTurnsAnglesIntoVectors()
    {
        Assert.Equal(new Vector3(1, 2, 3), MathUtil.Lerp(Vector3.zero, new Vector3(2, 4, 6), 0.5f));
        Assert.Equal(new[] { 0f, 0.5f, 1f }, new[] { 0f, 0.5f, 1f }.Select(MathUtil.SmoothStep));
        // 0.156 is 3t² − 2t³ at t = 0.25: 0.1875 − 0.03125 = 0.15625.
        Assert.Equal(0.156f, MathUtil.SmoothStep(0.25f), 3);
        // An orientation of π/2 gives the up vector, so angles are measured from the x axis toward
        // y.
        Assert.True(MathUtil.OrientationToVector((float)Math.PI / 2) == Vector2.up);
        UnityEngine.Random.InitState(1);
        var samples = Enumerable.Range(0, 1000).Select(_ => MathUtil.RandomBinomial()).ToArray();
        Assert.All(samples, sample => Assert.InRange(sample, -1, 1));
        // For values spread as a triangle over −1..1, |x| < 0.5 holds with probability 0.75, about
        // 750 of 1000 samples; the band allows 50 either way.
        Assert.InRange(samples.Count(sample => Math.Abs(sample) < 0.5f), 700, 800);
    }

    [Fact]
    public void ProjectPointFindsTheNearestPathPointAndNeverPullsBackToTheStart()
    {
        Engine.Reset();
        var follow = new GameObject("Enemy", typeof(FollowPathBehavior)).GetComponent<FollowPathBehavior>();
        follow.path = new List<Vector2> { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2) };
        // The path runs (0,0) → (2,0) → (2,2). (1,−1) drops onto the first segment at (1,0), and
        // (3,1.5) onto the second at (2,1.5). (−3,0) lies nearest the start, yet the result is
        // (2,0).
        Assert.True(follow.ProjectPoint(new Vector2(1, -1)) == new Vector2(1, 0));
        Assert.True(follow.ProjectPoint(new Vector2(3, 1.5f)) == new Vector2(2, 1.5f));
        Assert.True(follow.ProjectPoint(new Vector2(-3, 0)) == new Vector2(2, 0));
    }
}
