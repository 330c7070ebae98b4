/*
 * Checks start-up and the behaviour around rounds: the loading fade and what the start screen
 * shows, Escape quitting, and Space starting play. It also checks the water mesh's vertex motion
 * and how the frame-rate checker lowers shadow quality during play.
 */
using System.Linq;
using JalreTo;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void StartShowsTheStartScreenAfterTheLoadingFade()
    {
        Start("gameMode=2", "powerup.bomb=3");
        Assert.True(LoadingScreen.instance.doingFade);
        Wait(1.2f);
        Assert.False(LoadingScreen.instance.gameObject.activeSelf);
        Assert.Equal(TorroDorArcade.State.START_SCREEN, Arcade.state);
        UITexture logo = GameObject.Find("Logo").GetComponent<UITexture>();
        Assert.Equal((400, 150), (logo.width, logo.height));
        Assert.Equal("Sniper", GameObject.Find("ModeLabel").GetComponent<UILabel>().text);
        Assert.Equal("CrystalButtonGreen", GameObject.Find("ModeSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("3", GameObject.Find("BombCount").GetComponent<UILabel>().text);
        // With no games played saved, the roulette button is absent.
        Assert.Null(GameObject.Find("RouletteButton"));
        Assert.IsType<FpsGameManager>(GameMode.instance);
    }

    [Fact]
    public void EscapeQuitsOnlyWithNoPopupOpen()
    {
        Start();
        Click("DailyButton");
        Key("Escape");
        // An open pop-up keeps Escape from quitting; the constructor reset the quit flag to false.
        Assert.False(Application.quit);
        Click("Popup_Daily hide");
        Key("Escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void SpaceOnTheStartScreenPlays()
    {
        Start("tuto0=1");
        Key("Space");
        Assert.Equal(TorroDorArcade.State.GAMEPLAY_SCREEN, Arcade.state);
        Assert.True(GameMode.instance.isPlaying);
    }

    [Fact]
    public void WaterVerticesMoveWithinTheirOwnLimits()
    {
        Start();
        var seen = new System.Collections.Generic.HashSet<float>();
        for (int i = 0; i < 20; i++)
        {
            Wait(0.1f);
            foreach (Vector3 v in scene.water.vertices) { Assert.InRange(v.z, 0, 1); seen.Add(v.z); }
        }
        // More than 100 distinct z values over 20 samples show the vertices really move.
        Assert.True(seen.Count > 100);
    }

    [Fact]
    public void SlowFramesInPlayDropShadowsTwiceThenStopTheChecker()
    {
        Start("tuto0=1");
        // Four seconds at 30 frames per second outside play leave the shadows at high resolution.
        Wait(4, 30);
        Assert.Equal(UnityEngine.Rendering.LightShadowResolution.High, scene.light.shadowResolution);
        PlayRound();
        Wait(5.5f, 30);
        Assert.Equal(UnityEngine.Rendering.LightShadowResolution.Low, scene.light.shadowResolution);
        Assert.Equal(LightShadows.Soft, scene.light.shadows);
        Wait(5.5f, 30);
        Assert.Equal(LightShadows.None, scene.light.shadows);
        Assert.False(Object.FindObjectsOfType<FPSChecker>().Single().enabled);
    }

    [Fact]
    public void FastFramesDrainTheSlowTime()
    {
        Start("tuto0=1");
        PlayRound();
        Wait(4, 30);
        // Six seconds at 30 frames per second in all would exceed the 5.5 that lowered shadows in
        // the previous case. The fast second in between must therefore drain part of the slow
        // time.
        Wait(1, 120);
        Wait(2, 30);
        Assert.Equal(UnityEngine.Rendering.LightShadowResolution.High, scene.light.shadowResolution);
    }
}
