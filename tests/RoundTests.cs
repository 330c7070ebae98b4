/*
 * Plays rounds of the classic, defender, sniper and gear modes through Play's Aim, Shoot and Hit
 * helpers. Those helpers step frame by frame until a shot would land on a matching or a wrong
 * colour. Each case checks scoring, coins, how the round ends and the saved results. Further cases
 * cover hint and tutorial steps, achievements, and the bomb and slow-motion power-ups.
 */
using System.Linq;
using JalreTo;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
    static int Targets<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    [Fact]
    public void ClassicHitsScoreAndBreakTheShapeThenAWrongColourEndsTheRound()
    {
        Start("tuto0=1", "ShapeShooterTuto=1");
        PlayRound();
        // The first shape is held before any hit; it needs one scoring hit per remaining side, so
        // the score after hit i is i.
        NewShape first = NewShapeManager.instance.GetShape(0);
        int sides = first.GetSidesLeft();
        for (int i = 1; i <= sides; i++)
        {
            Hit();
            Assert.Equal(i, Arcade.getScore());
        }
        Wait(0.1f);
        // Assert.False on the shape uses Unity's conversion of a destroyed object to false, so the
        // last side's hit removed the shape.
        Assert.False(first);
        Shoot(false);
        Wait(1.1f);
        Assert.Equal(TorroDorArcade.State.START_SCREEN, Arcade.state);
        Assert.Equal((1, sides), (Save.getGamesPlayed(), Save.getBestScore()));
    }

    [Fact]
    public void ClassicHintsShowAtTwoAndStopForGoodAtFive()
    {
        // ShapeShooterTuto is not saved, so the hints show and a wrong shot does not end the
        // round.
        Start("tuto0=1");
        PlayRound();
        ShapeShooterTutorial hints = ShapeShooterTutorial.instance;
        Assert.True(hints.matchColor.gameObject.activeSelf);
        Shoot(false);
        Assert.True(GameMode.instance.isPlaying);
        for (int i = 0; i < 2; i++) Hit();
        Assert.True(hints.nextColor.gameObject.activeSelf);
        Assert.Equal("Out", hints.matchColor.triggers.Last());
        // Two hits plus these three make five, the count at which the hints stop and their flag is
        // saved.
        for (int i = 0; i < 3; i++) Hit();
        Assert.Equal(1, PlayerPrefs.GetInt("ShapeShooterTuto"));
        Assert.False(hints.showTutos);
    }

    [Fact]
    public void ClassicGemBlockAddsACoin()
    {
        Start("tuto0=1");
        PlayRound();
        // Each pass shoots at once at a matching gem, uses Hit for any other matching target, and
        // otherwise waits a frame, until the first coin appears.
        for (int i = 0; i < 40 && Save.getCoins() == 0; i++)
        {
            Transform t = Program.Aim(out Material colour, out bool gem);
            if (gem && Program.Colour(t) == colour) Click("ShootButton");
            else if (t != null && Program.Colour(t) == colour) Hit();
            else Wait(1 / 60f);
            // At the 40th pass the loop stops if more than three shapes are active; otherwise i is
            // set to 0 and the loop's increment resumes at 1, giving another 39 passes.
            if (i == 39) i = NewShapeManager.instance.GetActiveShapesCount() > 3 ? 40 : 0;
        }
        Assert.Equal(1, Save.getCoins());
    }

    [Fact]
    public void ClassicShapeShrinkingToTheGameOverSizeEndsTheRound()
    {
        Start("tuto0=1", "ShapeShooterTuto=1");
        PlayRound();
        for (int i = 0; i < 4; i++) Hit();
        // Waits up to a minute, one second at a time, for a shape to shrink far enough to end the
        // round.
        for (int i = 0; i < 60 && Save.getGamesPlayed() == 0; i++) Wait(1);
        Assert.Equal(1, Save.getGamesPlayed());
        Assert.Equal(TorroDorArcade.State.START_SCREEN, Arcade.state);
    }

    [Fact]
    public void ClassicReportsAchievementsAtTenAndTwenty()
    {
        Start("tuto0=1");
        AFBase.GameServices.instance.reported.Clear();
        PlayRound();
        while (Arcade.getScore() < 20) Hit();
        Assert.Equal(new[] { 0, 1 }, AFBase.GameServices.instance.reported.Select(r => r.index));
    }

    [Fact]
    public void DefenderHitsRemoveTheirTargetAndAShapePastTheLineEndsTheRound()
    {
        Start("gameMode=1", "tuto1=1");
        PlayRound();
        Aim();
        // The queue length is read before the shot, so its drop by one shows the hit removed its
        // target.
        int queued = InvadersShapeManager.instance.activeColors.Count;
        Click("ShootButton");
        Assert.Equal(1, Arcade.getScore());
        Assert.Equal(queued - 1, InvadersShapeManager.instance.activeColors.Count);
        Wait(30);
        Assert.Equal(TorroDorArcade.State.START_SCREEN, Arcade.state);
        Assert.Equal(1, Save.getBestScore());
    }

    [Fact]
    public void DefenderGivesACoinEveryTenthHitAndAWrongColourEnds()
    {
        Start("gameMode=1", "tuto1=1");
        PlayRound();
        // Ten hits give 10 points and one coin.
        for (int i = 0; i < 10; i++) Hit();
        Assert.Equal((10, 1), (Arcade.getScore(), Save.getCoins()));
        Shoot(false);
        Assert.False(GameMode.instance.isPlaying);
    }

    [Fact]
    public void SniperHitsScoreTheGuideHidesAfterThreeAndAShapeAtTheEndLoses()
    {
        Start("gameMode=2", "tuto2=1");
        PlayRound();
        Renderer guide = GameObject.Find("FpsPlayer").transform.Find("ConePivot").Find("HelperGuide").GetComponent<Renderer>();
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(guide.enabled);
            Hit();
            Assert.Equal(i, Arcade.getScore());
        }
        Assert.False(guide.enabled);
        Wait(12);
        Assert.Equal(TorroDorArcade.State.START_SCREEN, Arcade.state);
        Assert.Equal(3, Save.getBestScore());
    }

    [Fact]
    public void SniperWrongColourEndsTheRound()
    {
        Start("gameMode=2", "tuto2=1");
        PlayRound();
        Shoot(false);
        Assert.False(GameMode.instance.isPlaying);
    }

    [Fact]
    public void GearShotsHitTheMatchingPartAndTheRingTurnsAQuarterPerTap()
    {
        Start("gameMode=3", "tuto3=1");
        PlayRound();
        Assert.True(RingGameTutorial.instance.steps[0].activeSelf);
        Assert.False(ShootersController.instance.active);
        Click("ShootButton");
        Assert.False(RingGameTutorial.instance.steps[0].activeSelf);
        Wait(0.2f);
        // The ring has turned a quarter, 90 degrees, within 0.2 seconds of the tap.
        Assert.Equal(90, System.Math.Round(GameObject.Find("PlayerRing").transform.localRotation.eulerAngles.y));
        Wait(2.8f);
        Assert.Equal(1, Arcade.getScore());
        Assert.Equal(1, PlayerPrefs.GetInt("RingGameTuto"));
    }

    [Fact]
    public void GearWrongPartBreaksAndEndsTheRound()
    {
        Start("gameMode=3", "tuto3=1", "RingGameTuto=1");
        PlayRound();
        // Score 0 aims the matching part; a tap turns the ring under the shot.
        Wait(1.2f);
        // The tap turns the ring after the shot was aimed at the matching part, so the shot lands
        // on another part and breaks it.
        Click("ShootButton");
        Wait(2);
        Assert.Equal(3, GameObject.Find("PlayerRing").GetComponent<PlayerRing>().parts.Count(p => p.activeSelf));
        Wait(1.2f);
        Assert.Equal(TorroDorArcade.State.START_SCREEN, Arcade.state);
    }

    [Fact]
    public void ModeTutorialPopupHoldsPlayUntilClosedAndOnlyOnce()
    {
        Start();
        Key("Space");
        Assert.IsType<Popup_Tutorial>(PopupManager.instance.getCurrentPopup());
        Assert.True(GameObject.Find("TutoClassic").activeSelf);
        Assert.False(GameMode.instance.isPlaying);
        Click("CloseButton");
        Assert.True(GameMode.instance.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("tuto0"));
        Click("BombButton");
        Shoot(false);
        Assert.Equal(0, PlayerPrefs.GetInt("tuto1"));
    }

    [Fact]
    public void BombClearsTargetsOnceThenWaitsForItsCooldown()
    {
        Start("tuto0=1", "powerup.bomb=2");
        // Outside a round the bomb is not spent.
        GameMode.instance.UseBomb();
        Assert.Equal(2, Save.getPowerupCount("bomb"));
        PlayRound();
        Click("BombButton");
        Assert.Equal(1, Save.getPowerupCount("bomb"));
        Assert.Equal(0, NewShapeManager.instance.GetActiveShapesCount());
        // A second press during the cooldown spends nothing; after 1.1 seconds one new shape is
        // active and the round goes on.
        Click("BombButton");
        Assert.Equal(1, Save.getPowerupCount("bomb"));
        Wait(1.1f);
        Assert.Equal(1, NewShapeManager.instance.GetActiveShapesCount());
        Assert.True(GameMode.instance.isPlaying);
        Click("BombButton");
        Click("BombButton");
        Assert.Equal(0, Save.getPowerupCount("bomb"));
    }

    [Fact]
    public void SlowMotionLastsTwoAndAHalfScaledSeconds()
    {
        Start("tuto0=1", "powerup.slow=1");
        PlayRound();
        Click("SlowButton");
        Assert.Equal(0, Save.getPowerupCount("slow"));
        Assert.Equal(0.3f, Time.timeScale);
        // The slowdown runs in scaled time: 8 s × 0.3 = 2.4 scaled seconds is still short of 2.5,
        // while 8.5 s × 0.3 = 2.55 passes it.
        Wait(8);
        Assert.Equal(0.3f, Time.timeScale);
        Wait(0.5f);
        Assert.Equal(1, Time.timeScale);
        Click("SlowButton");
        Assert.Equal(1, Time.timeScale);
    }
}
