/*
 * Ring-game mode built on GameMode. play adds the tutorial's first step and hands 16.4 to the
 * camera's MatrixBlender. reset clears the shooter and tutorial before the base reset. revive,
 * which the base calls for a bomb or in testing, restarts the shooter at a slower pace, restores
 * the ring's parts without turning it, and resumes play.
 */
using UnityEngine;

public class RingGameManager : GameMode {

    float orthographicSize = 16.4f;

    void Awake() {

        instance = this;
    }

    public override void play()
    {
        base.play();
        RingGameTutorial.instance.ShowStep(0);

        Camera.main.GetComponent<MatrixBlender>().BlendOrtho(orthographicSize, 1);
    }

    public override void reset(JalreTo.Character character)
    {
        ShootersController.instance.Reset(true);
        RingGameTutorial.instance.Reset();
        base.reset(character);
    } 

    public override void revive()
    {
        Camera.main.transform.parent.GetComponent<Animator>().SetTrigger("Explosion");

        ShootersController.instance.Revive();
        Player.instance.Reset(false);
        PowerUpFX.instance.Bomb();
        SoundManager.PlayByName("Bomb");

        isPlaying = true;
    }

    public override void switchSound(bool state)
    {

    }

    public override void GameOver()
    {
        SoundManager.PlayByName("GameOver");
        base.GameOver();
    }

    void CallFinish()
    {
        eventFinish.Invoke();
    }

}
