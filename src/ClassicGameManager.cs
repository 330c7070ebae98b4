/*
 * Runs the classic mode on top of GameMode. Play shows the match-color tutorial and blends the
 * main camera to a 16.4 orthographic size over one second. Reset clears the shape and tutorial
 * managers before the base reset. Revive clears the board with a bomb and resumes play.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using JalreTo;

public class ClassicGameManager : GameMode {

    private float orthographicSize = 16.4f;

	public override void Awake () {
        base.Awake();
		instance = this;
	}

	public override void play ()
	{
        base.play();
		ShapeShooterTutorial.instance.ShowTuto(ShapeShooterTutorial.instance.matchColor);
        Camera.main.GetComponent<MatrixBlender>().BlendOrtho(orthographicSize, 1f);
	}

	public override void reset (Character character)
	{
		NewShapeManager.instance.Reset();
		ShapeShooterTutorial.instance.Reset();
		base.reset(character);
	}

	public override void revive ()
	{
		Camera.main.transform.parent.GetComponent<Animator>().SetTrigger("Explosion");
		NewShapeManager.instance.Bomb();
		Player.instance.Reset(false);
		PowerUpFX.instance.Bomb();
		SoundManager.PlayByName("Bomb");
		// Sets isPlaying directly rather than calling play, so the tutorial and the camera blend
		// are not started again.
		isPlaying=true;
	}

    public override void OnChanged()
    {
        base.OnChanged();
        NewShapeManager.instance.DestroyAllShapes();
    }
}
