/*
 * Runs the first-person mode. Awake builds a perspective projection from the screen's aspect ratio
 * at startup. Play blends the camera to it over 1.5 seconds and turns on the rig's Fps animation
 * and the aiming guide. Reset and revive clear the spawned shapes.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using JalreTo;

public class FpsGameManager : GameMode {

	Matrix4x4 fps;
	float aspect;
	float fov = 77f;
	float near = 0.3f;
	float far = 35f;

	public override void Awake () {
        base.Awake();
		instance = this;
		aspect = (float)Screen.width/Screen.height;
		// Uses a fixed 77 degree field of view with near 0.3 and far 35; the aspect is computed
		// once here and not updated afterwards.
		fps = Matrix4x4.Perspective(fov, aspect, near, far);
	}

	public override void play ()
	{
        base.play();
        Camera.main.GetComponent<MatrixBlender>().BlendToMatrix(fps, 1.5f, false);
		Camera.main.transform.parent.GetComponent<Animator>().SetBool("Fps", true);
		(Player.instance as FpsPlayer).SetGuide(true);
	}

	public override void reset (Character character)
	{
		FpsShapeManager.instance.Reset();
		Camera.main.transform.parent.GetComponent<Animator>().SetBool("Fps", false);
		base.reset(character);
	}

	public override void GameOver ()
	{
		base.GameOver();
		(Player.instance as FpsPlayer).SetGuide(false);
	}

	public override void revive ()
	{
		(Player.instance as FpsPlayer).SetGuide(true);
		FpsShapeManager.instance.Reset();
		// Reset(false) keeps the cone's current rotation through the revive.
		Player.instance.Reset(false);
		PowerUpFX.instance.Bomb();
		Camera.main.transform.parent.GetComponent<Animator>().SetTrigger("Explosion");
		SoundManager.PlayByName("Bomb");
		isPlaying=true;
	}
}
