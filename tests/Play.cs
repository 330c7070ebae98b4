using System;
using System.IO;
using System.Linq;
using JalreTo;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program's scene with its own save folder: a first run unless it saves first.
/// </summary>
public abstract class Play : IDisposable
{
    protected Scene scene;

    protected Play()
    {
        Host.Unload();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "colorshooter-tests", Guid.NewGuid().ToString());
        Application.quit = false;
        UnityEngine.Random.InitState(7);
        BriroVex.Ads.instance.rewardedVideoReady = false;
        Arcade_Purchaser.instance.starterPackOffer = false;
    }

    public void Dispose()
    {
        Host.Unload();
        Directory.Delete(Application.persistentDataPath, true);
    }

    /// <summary>Saves "key=value" pairs, then starts the program.</summary>
    protected void Start(params string[] saved)
    {
        foreach (string s in saved) PlayerPrefs.SetInt(s.Split('=')[0], int.Parse(s.Split('=')[1]));
        Directory.CreateDirectory(Application.persistentDataPath);
        scene = Scene.Build();
        Wait(0.1f);
    }

    protected void Wait(float seconds, int fps = 60) => Program.Run(scene, new[] { "wait", "" + seconds, "" + fps });
    protected static void Key(string key) => Program.Run(null, new[] { "key", key });
    protected static void Click(string what) => Program.Click(what);

    protected static TorroDorArcade Arcade => TorroDorArcade.instance;
    protected static SaveGameSystem Save => SaveGameSystem.instance;

    /// <summary>
    /// Waits until the shot would hit a target of the shooter's colour (or of another); a colour that
    /// no target holds is fired into the void to move it on.
    /// </summary>
    protected void Aim(bool matching = true)
    {
        for (int i = 0; i < 3000; i++)
        {
            Transform t = Program.Aim(out Material colour, out bool gem);
            if (t != null && (Program.Colour(t) == colour) == matching) return;
            var targets = Object.FindObjectsOfType<Collider>().Select(c => Program.Colour(c.transform)).ToList();
            if (t == null && matching && targets.Count > 0 && !targets.Contains(colour)) return;
            Wait(1 / 60f);
        }
        throw new Exception("never aimed");
    }

    protected void Shoot(bool matching = true)
    {
        Aim(matching);
        Click("ShootButton");
    }

    /// <summary>Shoots until a shot scores.</summary>
    protected void Hit()
    {
        int score = Arcade.getScore();
        for (int i = 0; i < 20 && Arcade.getScore() == score; i++) Shoot();
    }

    /// <summary>Play from the start screen, closing the mode's tutorial pop-up if it opens.</summary>
    protected void PlayRound()
    {
        Key("Space");
        if (PopupManager.instance.getCurrentPopup() is Popup_Tutorial) Click("CloseButton");
    }
}
