/*
 * Base for an arcade game mode. It tracks whether a round is live, holds back the first play of
 * each mode until its tutorial is finished, and ends a round with a one-second delay before the
 * finish event. It also runs the bomb and slow-motion power-ups, whose timers Update counts down.
 * A static instance, set by subclasses, lets other components read isPlaying and raise the mode's
 * events.
 */
using UnityEngine;
using JalreTo;

public abstract class GameMode : TorroDorArcadeGame {

    public static GameMode instance;

    [System.NonSerialized]
    public bool isPlaying;

    private bool inMenu = true;

    float slowmoTimer;

    [System.NonSerialized]
    public float bombTimer = 2f;

    public bool testing;

    void Start() {

        if (MissionManager.instance != null)
            MissionManager.instance.SetListener();
    }

    public override void reset(JalreTo.Character character)
    {
        SkinManager.instance.SetSkin(character);

        if (MissionManager.instance != null)
            MissionManager.instance.OnReset();

        isPlaying = false;
        Player.instance.Reset(true);

        if(!inMenu)
        {
            inMenu = true;
            Camera.main.orthographic = true;
            Camera.main.orthographicSize = 25;
        }

        bombTimer = 0;

        eventResetReady.Invoke();
    }

    public override void play()
    {
        SoundManager.PlayByName("Tap to play");

        inMenu = false;

        // A stored 0 (the default when the key is absent) means this mode's tutorial was never
        // finished, so isPlaying stays false until FinishTutorial writes 1.
        if (PlayerPrefs.GetInt("tuto" + TorroDorArcade.instance.getCurrentGameMode(), 0) == 0)
        {
            Popup_Tutorial.instance.SetType((Popup_Tutorial.TutoType)TorroDorArcade.instance.getCurrentGameMode());

            PopupManager.instance.showPopup<Popup_Tutorial>();
        }
        else
        {
            isPlaying = true;
        }
    }

    public override void revive()
    {

    }

    public override void switchSound(bool state)
    {

    }

    public virtual void GameOver()
    {

        // In testing mode a loss calls revive instead, so the round never ends.
        if (testing)
        {
            revive();
        }
        else
        {
            eventTakeScreenshot.Invoke();
            isPlaying = false;
            SoundManager.PlayByName("Shootbad");
            Invoke("CallFinish", 1);
        }
    }

    public virtual void Shoot()
    {
    }

    void CallFinish()
    {
        eventFinish.Invoke();
    }

    public virtual void UseBomb()
    {
        // bombTimer is a cooldown: a bomb sets it to 1 and it drops only while playing, so the
        // next bomb waits one second of game time.
        if (bombTimer > 0 || !isPlaying || JalreTo.SaveGameSystem.instance.getPowerupCount("bomb") < 1)
            return;

        bombTimer = 1;
        eventUsePowerup.Invoke("bomb", 1);
        revive();
    }

    public virtual void UseSlowmo()
    {
        if (slowmoTimer > 0 || !isPlaying || JalreTo.SaveGameSystem.instance.getPowerupCount("slow") < 1)
            return;

        eventUsePowerup.Invoke("slow", 1);
        Time.timeScale = 0.3f;
        // Update subtracts the scaled Time.deltaTime, so at a 0.3 time scale the 2.5-second timer
        // lasts about 2.5 / 0.3 ≈ 8.3 real seconds.
        slowmoTimer = 2.5f;
        PowerUpFX.instance.Slow();
    }

    public override void OnChanged()
    {
        base.OnChanged();
    }

    void Update()
    {
        if (slowmoTimer > 0)
        {
            slowmoTimer -= Time.deltaTime;

            // If play stops, normal speed returns at once, though the timer keeps running down.
            if (slowmoTimer <= 0 || !isPlaying)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 0.3f;
            }
        }


        if (instance && instance.isPlaying && bombTimer > 0)
        {
            bombTimer -= Time.deltaTime;
        }
    }

    public void FinishTutorial()
    {
        PlayerPrefs.SetInt("tuto" + TorroDorArcade.instance.getCurrentGameMode(),1);

        isPlaying = true;

    }
}
