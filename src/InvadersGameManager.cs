/*
 * Runs the invaders mode. Play shows the death line, blends the camera to an orthographic size of
 * 25 over one second, and turns on the rig's Invaders animation and the aiming guide. Reset undoes
 * these after clearing the shapes and the spawn timer. Revive clears the shapes with a bomb effect
 * and resumes play.
 */
using UnityEngine;
using JalreTo;

public class InvadersGameManager : GameMode {

    /// <summary>
    /// When false, a revive keeps the current spawn pace instead of restarting it.
    /// </summary>
    public bool resetSpawnSpeedOnRevive;

    public Transform deathLine;

    private float orthographicSize = 25;

	public override void Awake () {
        base.Awake();
		instance = this;
	}

    public override void play()
    {
        base.play();
        deathLine.gameObject.SetActive(true);
        Camera.main.GetComponent<MatrixBlender>().BlendOrtho(orthographicSize, 1f);
        Camera.main.transform.parent.GetComponent<Animator>().SetBool("Invaders", true);
        (Player.instance as InvadersPlayer).SetGuide(true);
    }

    public override void reset(Character character)
    {
        InvadersShapeManager.instance.Reset();
        InvadersShapeManager.instance.ResetSpawnTimer();
        deathLine.gameObject.SetActive(false);
        Camera.main.transform.parent.GetComponent<Animator>().SetBool("Invaders", false);
        base.reset(character);
    }

    public override void GameOver()
    {
        (Player.instance as InvadersPlayer).SetGuide(false);
        // The guide is turned off before the base game-over handling runs.
        base.GameOver();
    }

    public override void revive()
    {
        (Player.instance as InvadersPlayer).SetGuide(true);
        InvadersShapeManager.instance.Reset();
        if (resetSpawnSpeedOnRevive) InvadersShapeManager.instance.ResetSpawnTimer();
        // Reset(false) keeps the cone where it was when the player died.
        Player.instance.Reset(false);
        PowerUpFX.instance.BombInvader();
        Camera.main.transform.parent.GetComponent<Animator>().SetTrigger("Explosion");
        SoundManager.PlayByName("Bomb");
        isPlaying = true;
    }
}
