/*
 * Runs one round of play on top of its base flow class. play starts a round, shows the
 * match-colour hint and refreshes the power-up labels. reset clears shapes and player, swaps the
 * skin only when the character changed, then raises the reset-ready event. revive clears the board
 * with a bomb effect and resumes. The power-ups spend one saved charge each, and Update counts
 * down slow motion.
 */
using UnityEngine;


public class GameManager : VeltenixFlowImplementation {

	public static GameManager instance;
	[System.NonSerialized] public bool isPlaying;

	public bool testing;

	public GameObject explosion;

	public GameObject consumables;
	public Animator slowmoAnim;
	public UILabel bombLabel;
	public UILabel slowLabel;

	private GameObject actualSkin;
	private Character actualChar;

    private float slowmoTimer = 0;    

    public override void Awake() {
    
        instance = this;
        base.Awake();

    }
    

    public override void play() {
    
        SoundManager.PlayByName("Tap to play");
        isPlaying = true;
        
        ShapeShooterTutorial.instance.ShowTuto(ShapeShooterTutorial.instance.matchColor);

		consumables.SetActive(true);
		RefreshPowerUps();
		
    }


    public override void reset(Character character) {
    
        isPlaying = false;        
        NewShapeManager.instance.Reset();
        Player.instance.Reset(true);
        
		// Change skin
		if(actualChar != character){
			actualChar = character;
			Object.Destroy(actualSkin);
			// The cast throws if the character passed in is not a SkinCharacter.
			actualSkin = Instantiate(((SkinCharacter)character).characterPrefab,Vector3.zero,Quaternion.identity);

		}
        
        ShapeShooterTutorial.instance.Reset();
		RefreshPowerUps();

        eventResetReady();
        
    }


    public override void revive() {
    
        Camera.main.transform.parent.GetComponent<Animator>().SetTrigger("Explosion");
        NewShapeManager.instance.Bomb();   
             
        Player.instance.Reset(false);
        
        explosion.SetActive(false);
        // Turning the object off and on again restarts the explosion effect even if it is still
        // showing.
        explosion.SetActive(true);
        
        SoundManager.PlayByName("Bomb");

		consumables.SetActive(true);
        isPlaying = true;
        
    }

	public void UseBomb(){
		// A bomb is refused while the shape manager's bomb timer runs, outside a round, or with no
		// charges left.
		if(NewShapeManager.instance.bombTimer > 0 || !isPlaying || SaveGameSystem.instance.getPowerupCount("bomb") < 1){
			return;
		}
		eventUsePowerup("bomb",1);
		RefreshPowerUps();
		// revive supplies the bomb's effect: shake, board clear and sound.
		revive();
	}

	public void UseSlowmo(){
		if(slowmoTimer > 0 || !isPlaying || SaveGameSystem.instance.getPowerupCount("slow") < 1){
			return;
		}
		eventUsePowerup("slow",1);
		RefreshPowerUps();
		Time.timeScale = 0.3f;
		// Time.deltaTime is scaled, so at 0.3 this 2.5 counts down over about 8.3 real seconds.
		slowmoTimer = 2.5f;
		slowmoAnim.SetTrigger("Slowmo");
	}

    public override void switchSound(bool state) {
        
    }

    public void GameOver() {

		if(testing)
		{
			// In testing mode a loss revives at once, so the round never ends.
			revive ();
			return;
		}

		eventTakeScreenshot ();
		isPlaying = false;
		consumables.SetActive(false);
        // Invoke waits 1 second of scaled time before ending the round.
        Invoke("CallFinish", 1f);
    }

    void CallFinish() {
		eventFinish();
	}
    

	private void RefreshPowerUps(){
		bombLabel.text = "x " + SaveGameSystem.instance.getPowerupCount("bomb");
		slowLabel.text = "x " + SaveGameSystem.instance.getPowerupCount("slow");
	}
    

    private void Update() {
		if(slowmoTimer > 0) {
			slowmoTimer -= Time.deltaTime;
			// Normal speed comes back when the timer runs out or the round stops. Otherwise 0.3 is
			// set again on every frame.
			if(slowmoTimer <= 0 || !isPlaying){
				Time.timeScale = 1f;
			}else{
				Time.timeScale = 0.3f;
			}
		}
        

    }
    

}
