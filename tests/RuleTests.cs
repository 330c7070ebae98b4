/*
 * Calls the shape managers directly to pin their rules. These cover the classic spawn order and
 * the speed-up of its spawn timer, and how each mode picks the next colour. They also cover the
 * defender and sniper queues of extra colours, the defender row layout, and the gear's taps per
 * score and firing rate.
 */
using System.Linq;
using JalreTo;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void ShapesStartWithASquareAtTheOriginThenTrianglesRiseAndTheRampSpeedsSpawns()
    {
        Start();
        NewShapeManager shapes = NewShapeManager.instance;
        shapes.Reset();
        NewShape first = shapes.GetShape(0);
        Assert.Equal(("Square", 0f), (first.name, first.transform.position.y));
        Assert.Equal(4, first.getColors().Distinct().Count());
        Assert.DoesNotContain(scene.colors[0], first.getColors());
        var next = Enumerable.Range(0, 20).Select(i => shapes.SpawnShape()).ToList();
        Assert.All(next.Take(10), s => Assert.Equal(("Triangle", -2f), (s.name, s.transform.position.y)));
        Assert.Contains(next.Skip(15), s => s.name == "Hexagon");
        // The expected timer takes 0.01 off 1.5 for each of 21 shapes, the one from Reset plus 20
        // spawned: 1.29 to four decimals.
        Assert.Equal(1.5f - 0.01f * 21, shapes.GetSpawnTimer(), 4);
    }

    [Fact]
    public void TestingAlwaysSpawnsTheLastShapeAndKeepsTheRampFixed()
    {
        Start();
        // With the testing flag, spawns give the hexagon and the timer stays at its starting 1.5.
        GameMode.instance.testing = true;
        NewShapeManager.instance.Reset();
        Assert.Equal("Hexagon", NewShapeManager.instance.SpawnShape().name);
        Assert.Equal(1.5f, NewShapeManager.instance.GetSpawnTimer());
    }

    [Fact]
    public void NextColourOfAShapeIsAnotherOfItsColours()
    {
        Start();
        NewShape shape = NewShapeManager.instance.GetShape(0);
        Material[] colours = shape.getColors();
        for (int i = 0; i < 40; i++)
        {
            // Cycles through the shape's four colours, asking ten times for the colour after each
            // one.
            Material next = shape.GetNextColor(colours[i % 4]);
            Assert.NotEqual(colours[i % 4], next);
            Assert.Contains(next, colours);
        }
    }

    [Fact]
    public void WhenTheConeHoldsTheFrontShapesLastColourTheNextComesFromTheFollowingShape()
    {
        Start("tuto0=1", "ShapeShooterTuto=1");
        PlayRound();
        PlayerClasic player = (PlayerClasic)Player.instance;
        // Hits until the front shape has one side left and the cone holds its first colour; the
        // loop has no cap.
        while (NewShapeManager.instance.GetShape(0).GetSidesLeft() > 1 || player.cone.sharedMaterial != NewShapeManager.instance.GetShape(0).getColors()[0])
            Hit();
        Assert.Contains(player.cilinder.sharedMaterial, NewShapeManager.instance.GetShape(1).getColors());
        Assert.NotEqual(player.cone.sharedMaterial, player.cilinder.sharedMaterial);
    }

    [Fact]
    public void DefenderQueueOffersTheOldestTargetOrQueuesAnExtraColourForTheNextSpawn()
    {
        Start("gameMode=1", "tuto1=1");
        InvadersShapeManager shapes = InvadersShapeManager.instance;
        shapes.Reset();
        // With no target on screen, asking for a colour queues that colour's index as an extra for
        // the next spawn.
        Material extra = shapes.GetNextColor(null);
        Assert.Equal(new[] { System.Array.IndexOf(shapes.colors, extra) }, shapes.extraColors);
        PlayRound();
        Wait(0.1f);
        Assert.Equal(extra, shapes.activeColors[0].color);
        Assert.Empty(shapes.extraColors);
        Wait(2);
        // Asking with no colour gives the oldest target's colour; passing that colour gives the
        // next target's colour instead.
        Assert.Equal(shapes.activeColors[0].color, shapes.GetNextColor(null));
        Assert.Equal(shapes.activeColors[1].color, shapes.GetNextColor(shapes.activeColors[0].color));
        shapes.RemoveColor(shapes.activeColors[0].transform);
        Assert.Equal(shapes.activeColors[0].color, shapes.GetNextColor(null));
    }

    [Fact]
    public void SniperQueuesTheRandomColourItOffersWhenNothingIsOnScreen()
    {
        Start("gameMode=2");
        FpsShapeManager shapes = FpsShapeManager.instance;
        shapes.Reset();
        var offered = Enumerable.Range(0, 12).Select(i => shapes.GetNextColor(null)).ToList();
        Assert.NotEmpty(shapes.extraColors);
        Assert.All(shapes.extraColors, c => Assert.Contains(shapes.colors[c], offered));
    }

    [Fact]
    public void DefenderRowsGrowWithTheThresholds()
    {
        Start("gameMode=1", "tuto1=1");
        PlayRound();
        Wait(10.5f);
        var rows = Object.FindObjectsOfType<InvadersShape>().GroupBy(s => System.Math.Round(s.transform.position.z, 1))
            .OrderByDescending(r => r.Key).Select(r => r.Count()).Reverse().ToList();
        Assert.Equal(6, rows.Count);
        Assert.All(rows.Take(5), n => Assert.InRange(n, 1, 2));
        Assert.InRange(rows[5], 2, 3);
    }

    [Fact]
    public void GearShotsTurnFurtherWithTheScoreAndSpeedUpUntilAReviveSlowsThem()
    {
        Start("gameMode=3", "tuto3=1", "RingGameTuto=1", "powerup.bomb=1");
        PlayRound();
        Animator crystal = ShootersController.instance.crystal.GetComponent<Animator>();
        // For each pair the score is set by adding the difference, and the case waits for the
        // crystal's next animator trigger. It then taps the listed number of times and waits up to
        // 200 frames for the point; at score 14, for example, three taps are needed.
        foreach (var (score, taps) in new[] { (0, 0), (1, 1), (3, 2), (6, 1), (14, 3) })
        {
            GameMode.instance.eventAddScore.Invoke(score - Arcade.getScore());
            int spins = crystal.triggers.Count;
            while (crystal.triggers.Count == spins) Wait(1 / 60f);
            for (int t = 0; t < taps; t++) Click("ShootButton");
            for (int f = 0; f < 200 && Arcade.getScore() == score; f++) Wait(1 / 60f);
            Assert.Equal(score + 1, Arcade.getScore());
        }
        // After five scored shots the rate is 1 - 5 × 0.07875 = 0.60625, and the bomb press
        // multiplies it by 1.25 to 0.7578125.
        Assert.Equal(1 - 5 * 0.07875f, ShootersController.instance.shootFrecuency, 4);
        Wait(0.5f);
        Click("BombButton");
        Assert.Equal((1 - 5 * 0.07875f) * 1.25f, ShootersController.instance.shootFrecuency, 4);
    }

    [Fact]
    public void GearTurnWithoutItsTapsHitsTheWrongPart()
    {
        Start("gameMode=3", "tuto3=1", "RingGameTuto=1");
        PlayRound();
        GameMode.instance.eventAddScore.Invoke(3);
        Wait(3);
        Assert.False(GameMode.instance.isPlaying);
        Assert.Equal(3, GameObject.Find("PlayerRing").GetComponent<PlayerRing>().parts.Count(p => p.activeSelf));
    }
}
