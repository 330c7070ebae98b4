/*
 * Drives the start-screen menus as a player would: each case seeds saved integers through Start,
 * clicks objects by name, presses keys and advances frames with Wait. It then checks the arcade
 * state, the current mode, the open pop-up and saved values. It covers mode switching, the mode
 * panel, the shop, the daily reward, the roulette button, the start-screen tutorial, the starter
 * pack and the power-up offer. Every case gets a fresh save folder from Play's constructor, so
 * only values it saves itself reach the scene.
 */
using System.Linq;
using JalreTo;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// If no object by that name is found, the call throws instead of yielding empty text.
    /// </summary>
    static string Text(string label) => GameObject.Find(label).GetComponent<UILabel>().text;

    [Fact]
    public void EverySwitchShowsAndPlaysTheNextModeAndFourComeBackToClassic()
    {
        // Marks every mode's tutorial pop-up as seen, so neither the switches nor the final round
        // are held by one.
        Start("tuto0=1", "tuto1=1", "tuto2=1", "tuto3=1");
        System.Type[] modes = { typeof(InvadersGameManager), typeof(FpsGameManager), typeof(RingGameManager), typeof(ClassicGameManager) };
        for (int i = 0; i < 4; i++)
        {
            Click("SwitchModesButton");
            Wait(1.2f);
            // The index wraps: i = 0 expects mode 1 and i = 3 expects (3 + 1) % 4 = 0, so the
            // fourth click lands back on classic.
            Assert.Equal((i + 1) % 4, Arcade.getCurrentGameMode());
            Assert.IsType(modes[i], GameMode.instance);
            Assert.True(GameMode.instance.transform.parent.gameObject.activeSelf);
        }
        PlayRound();
        Assert.IsType<PlayerClasic>(Player.instance);
        Hit();
        // Hit stops at the first change of score, so exactly 1 shows that a single classic hit is
        // worth one point.
        Assert.Equal(1, Arcade.getScore());
    }

    [Fact]
    public void ClosingTheModePanelTurnsTheButtonToClassicWhichThenPlays()
    {
        Start("gameMode=3", "tuto0=1");
        Assert.Equal("Gear", Text("ModeLabel"));
        // The first ModeSelect click leaves the label at the saved mode; only the second, which
        // closes the panel, switches it to Classic and the close sprite.
        Click("ModeSelect");
        Wait(0.5f);
        Assert.Equal("Gear", Text("ModeLabel"));
        Click("ModeSelect");
        Wait(0.5f);
        Assert.Equal("Classic", Text("ModeLabel"));
        Assert.Equal("CrystalButtonModesClose", GameObject.Find("ModeSelectSprite").GetComponent<UISprite>().spriteName);
        Click("MainModeButton");
        Assert.Equal(0, Arcade.getCurrentGameMode());
        Assert.IsType<ClassicGameManager>(GameMode.instance);
        Assert.True(GameMode.instance.isPlaying);
    }

    [Fact]
    public void ThePanelThatOpensByItselfShowsTheCurrentModeWhichThenPlays()
    {
        ES2.Save(1, "save.veltenix?tag=rouletteTutorial");
        Start("gameMode=2", "tuto2=1");
        Assert.True(GameObject.Find("ModeSelect").GetComponent<ModeSelectAnimation>().isOpen);
        Assert.Equal(("Sniper", "CrystalButtonGreen"), (Text("ModeLabel"), GameObject.Find("ModeSprite").GetComponent<UISprite>().spriteName));
        // Unlike the closed-panel case, the main button here keeps the saved mode 2.
        Click("MainModeButton");
        Assert.Equal(2, Arcade.getCurrentGameMode());
        Assert.IsType<FpsGameManager>(GameMode.instance);
        Assert.True(GameMode.instance.isPlaying);
    }

    [Fact]
    public void ShopListsEveryCharacterAndSelectsOwnedOnesOnly()
    {
        // With a best score of 60 saved, diamond reads threshold-unlocked, while gold, also Free,
        // stays locked.
        Start("bestScore=60");
        Click("ShopButton");
        Assert.Equal(TorroDorArcade.State.SHOP_SCREEN, Arcade.state);
        // The checks below follow the order FindObjectsOfType returns, and items[3] relies on it
        // later, so that order must match the listed names.
        var items = Object.FindObjectsOfType<ShopItem_Custom>();
        Assert.Equal(new[] { "000.crystal", "001.ruby", "002.emerald", "003.diamond", "004.gold" }, items.Select(i => i.name));
        Assert.Equal(new[] { "Free", "100", "300", "Free", "Free" }, items.Select(i => i.priceText.text));
        Assert.Equal(new[] { 1, 1, 2, -10, -1 }, items.Select(i => i.tier));
        Assert.Equal(new[] { ShopItem_Custom.State.SELECTED, ShopItem_Custom.State.LOCKED, ShopItem_Custom.State.LOCKED,
            ShopItem_Custom.State.THRESHOLD_UNLOCKED, ShopItem_Custom.State.LOCKED }, items.Select(i => i.state));

        Click("001.ruby");
        Wait(0.3f);
        var preview = Assert.IsType<PopUp_SkinPreview_Custom>(PopupManager.instance.getCurrentPopup());
        Assert.Equal(("ruby", ShopItem_Custom.State.LOCKED), (preview.character.internalName, preview.state));
        // Escape with the preview open must not leave the shop; the preview is then closed through
        // its hide control.
        Key("Escape");
        Assert.Equal(TorroDorArcade.State.SHOP_SCREEN, Arcade.state);
        Click("PopUp_SkinPreview hide");

        // Selecting diamond moves SELECTED off crystal, which drops to UNLOCKED.
        Click("003.diamond");
        Assert.Equal(ShopItem_Custom.State.SELECTED, items[3].state);
        Assert.Equal(ShopItem_Custom.State.UNLOCKED, items[0].state);
        Click("DuplicateButton");
        Assert.IsType<IPopup_IAP>(PopupManager.instance.getCurrentPopup());
        Click("Popup_IAP hide");
        Key("Escape");
        Assert.Equal(TorroDorArcade.State.START_SCREEN, Arcade.state);
        Assert.Equal("Sky_diamond", SkinManager.instance.spriteRenderer.sprite.name);
        Assert.NotNull(GameObject.Find("Skin_diamond"));
    }

    [Fact]
    public void BackButtonClosesTheShopThroughItsCloseAnimation()
    {
        Start();
        Click("ShopButton");
        // No Wait follows the clicks, so the state and the missing shop screen must be in place as
        // soon as the back click returns.
        Click("BackButton");
        Assert.Equal(TorroDorArcade.State.START_SCREEN, Arcade.state);
        Assert.False(GameObject.Find("ShopScreen"));
    }

    [Fact]
    public void DailyRewardGivesCoinsThenWaits()
    {
        Start();
        Click("DailyButton");
        Assert.IsType<Popup_Daily>(PopupManager.instance.getCurrentPopup());
        Click("ClaimButton");
        Assert.Equal(50, Save.getCoins());
        Assert.Null(GameObject.Find("Popup_Daily"));
        Assert.Equal("+50", Text("RewardLabel"));
        Click("Popup_Reward hide");
        // 86400 seconds is one day; the lower bound of 86390 leaves ten seconds for the frames run
        // since the claim.
        Assert.InRange(DailyButton.getSecondsUntilReward(), 86390, 86400);
        Click("DailyButton");
        Assert.Null(PopupManager.instance.getCurrentPopup());
    }

    [Fact]
    public void RouletteButtonShowsWhetherARewardWaitsAfterTheFirstGame()
    {
        // The daily time is saved 1000 seconds past the current Unix time, so no reward is due
        // yet.
        Start("gamesPlayed=1", "nextDaily=" + (System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1000));
        ES2.Save(1, "save.veltenix?tag=rouletteTutorial");
        Arcade.setState(TorroDorArcade.State.START_SCREEN);
        Assert.Equal(RouletteButton.State.WAITING, GameObject.Find("RouletteButton").GetComponent<RouletteButton>().state);
    }

    /// <summary>
    /// Fires at a colour that no target matches, then waits 1.1 seconds, long enough for the round
    /// to end and the start screen to return.
    /// </summary>
    void LoseRound()
    {
        PlayRound();
        Shoot(false);
        Wait(1.1f);
    }

    [Fact]
    public void StartScreenTutorialWalksItsStepsOnTapsAndKeepsItsProgress()
    {
        Start("tuto0=1", "ShapeShooterTuto=1");
        LoseRound();
        Tutorial_Manager_Crystal tuto = Tutorial_Manager_Crystal.instance;
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.RICON, tuto.tutoState);
        Assert.True(tuto.handPos.activeSelf);
        Assert.Equal(RouletteButton.State.AVAILABLE, GameObject.Find("RouletteButton").GetComponent<RouletteButton>().state);
        Assert.Equal(20, GameObject.Find("RouletteButton").GetComponent<UIWidget>().depth);
        Click("RouletteButton");
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.RSPIN, tuto.tutoState);
        Assert.Equal(tuto.handPositions[2], tuto.handPos.transform.localPosition);
        Click("ClaimButton");
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.RCLOSE, tuto.tutoState);
        Assert.Equal(0, ES2.Load<int>("save.veltenix?tag=rouletteTutorial"));
        Click("Popup_Reward hide");
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.SICON, tuto.tutoState);
        Wait(0.5f);
        Assert.Equal(20, GameObject.Find("PowerUpIcon").GetComponent<UIWidget>().depth);
        Click("PowerUpIcon");
        Click("PowerUpIcon");
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.SSHOP, tuto.tutoState);
        Click("PopUp_PUOffer hide");
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.FINISH, tuto.tutoState);
        Assert.False(tuto.handPos.activeSelf || tuto.background.gameObject.activeSelf);
        Assert.True(tuto.IsTutorialFinished());

        // Only the constructor picks a new save folder, so unloading and starting again keeps this
        // case's progress. The second start therefore sees the finished tutorial.
        Host.Unload();
        Start();
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.NONE, Tutorial_Manager_Crystal.instance.tutoState);
        Assert.True(GameObject.Find("ModeSelect").GetComponent<ModeSelectAnimation>().isOpen);
    }

    [Fact]
    public void TutorialRouletteTapGoesThroughTheDailyWaitButOtherTapsWait()
    {
        Start("tuto0=1", "ShapeShooterTuto=1");
        Click("DailyButton");
        Click("ClaimButton");
        Click("Popup_Reward hide");
        LoseRound();
        Click("RouletteButton");
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.RSPIN, Tutorial_Manager_Crystal.instance.tutoState);
        // The tutorial's roulette tap opens the daily pop-up even during the wait begun by the
        // first claim. The claim that follows starts a new wait, so the later plain tap opens
        // nothing.
        Assert.IsType<Popup_Daily>(PopupManager.instance.getCurrentPopup());
        Click("ClaimButton");
        Click("Popup_Reward hide");
        Click("DailyButton");
        Assert.Null(PopupManager.instance.getCurrentPopup());
    }

    [Fact]
    public void TutorialLeftAfterTheRouletteClaimResumesAtThePowerupIcon()
    {
        Start("gamesPlayed=1");
        Click("RouletteButton");
        Click("ClaimButton");
        Host.Unload();
        Start();
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.SICON, Tutorial_Manager_Crystal.instance.tutoState);
        Wait(0.5f);
        Click("PowerUpIcon");
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.SSHOP, Tutorial_Manager_Crystal.instance.tutoState);
    }

    [Fact]
    public void PlayerWithABombSkipsTheShopStepsAndFinishes()
    {
        // Owning a bomb lets the reward close go straight to FINISH, skipping both power-up steps.
        Start("gamesPlayed=1", "powerup.bomb=1");
        Click("RouletteButton");
        Click("ClaimButton");
        Click("Popup_Reward hide");
        Assert.Equal(Tutorial_Manager_Crystal.TutorialState.FINISH, Tutorial_Manager_Crystal.instance.tutoState);
        Assert.False(Tutorial_Manager_Crystal.instance.handPos.activeSelf);
        Assert.True(Tutorial_Manager_Crystal.instance.IsTutorialFinished());
    }

    [Fact]
    public void StarterPackShowsOnlyWhileAnOfferRunsAfterFiveGames()
    {
        // The constructor turned the offer off, so five games alone show no starter-pack button.
        Start("gamesPlayed=5");
        Assert.Null(GameObject.Find("StarterPackButton"));
        Arcade_Purchaser.instance.starterPackOffer = true;
        Arcade.setState(TorroDorArcade.State.START_SCREEN);
        Click("StarterPackButton");
        Assert.IsType<IPopup_HalfPack>(PopupManager.instance.getCurrentPopup());
    }

    [Fact]
    public void LostRoundsWithAVideoReadyLeadToThePowerupOfferWhoseCloseRefreshesTheCounts()
    {
        Start("gameMode=1", "tuto1=1");
        for (int round = 0; round < 3; round++)
        {
            // Round 0 runs with no rewarded video ready and rounds 1 and 2 with one; after these
            // three losses no pop-up is open.
            BriroVex.Ads.instance.rewardedVideoReady = round > 0;
            LoseRound();
        }
        Assert.Null(PopupManager.instance.getCurrentPopup());
        BriroVex.Ads.instance.rewardedVideoReady = true;
        LoseRound();
        Assert.IsType<PopUp_PUOffer_Custom>(PopupManager.instance.getCurrentPopup());
        // Powerups added while the offer is open show in the count label once the offer closes.
        Save.addPowerups("slow", 2);
        Click("PopUp_PUOffer hide");
        Assert.Equal("2", Text("SlowCount"));
    }
}
