/*
 * Shows the selected game mode on a button and starts gameplay in that mode when it is clicked.
 * SetButton records the mode and sets the label text, sprite and tint for it. SetToClassic and
 * SetToModeSelected both go through SetButton, and can also fire the child animator's Feedback
 * trigger. OnButtonClick writes the recorded mode back to the arcade singleton if it differs, then
 * switches to the gameplay screen.
 */
using UnityEngine;

public class MainMode_Button : MonoBehaviour {
	
	public UILabel modeLabel;
	public UISprite modeSprite;
	public UISprite modeBackSprite;
	/// <summary>
	/// SetButton reads indexes 0 to 3 for classic, mastershot, colorsniper and clockwork, so
	/// showing clockwork needs at least four entries.
	/// </summary>
	public Color[] colors;
	
	Animator anim;
	/// <summary>
	/// Holds the last mode passed to SetButton, and the enum default until then.
	/// </summary>
	private GameModeButton.Mode mode_button;

	public bool openMenu;

	// Use this for initialization
	void Start () {
		// The animator is only assigned here, so the animated calls depend on Start having run.
		anim = GetComponentInChildren<Animator>();
    }

	public void SetToClassic(){
		// Skips both the redraw and the feedback when classic is already shown.
		if (mode_button!=GameModeButton.Mode.CLASSIC) {
			SetButton(GameModeButton.Mode.CLASSIC);
			anim.enabled = true;
			anim.SetTrigger("Feedback");
		}
	}
	public void DisableAnimator(){
	}

	public void SetToModeSelected(bool animate){
		GameModeButton.Mode mode = (GameModeButton.Mode) JalreTo.TorroDorArcade.instance.getCurrentGameMode();

		if (animate) { 
			anim.enabled = true;
			anim.SetTrigger("Feedback");
			
			SetButton(mode);

		}else {
			SetButton(mode);
		}
	}


	public void SetButton(GameModeButton.Mode mode){
		
		// This is stored even when the mode matches none of the branches below, which leaves the
		// visuals unchanged.
		mode_button = mode;
		
		if (mode==GameModeButton.Mode.CLASSIC) {
			modeLabel.text = Language.get("Crystal.MainScreen.Classic", true);
			modeSprite.spriteName = "CrystalButtonBlue";
			modeBackSprite.color = colors[0];
			modeLabel.effectColor = colors[0];
		}
		if (mode==GameModeButton.Mode.MASTERSHOT) {
			modeLabel.text = Language.get("Crystal.MainScreen.Defender", true);
			modeSprite.spriteName = "CrystalButtonRed";
			modeBackSprite.color = colors[1];
			modeLabel.effectColor = colors[1];
		}
		if (mode==GameModeButton.Mode.COLORSNIPER) {
			modeLabel.text = Language.get("Crystal.MainScreen.Sniper", true);
			modeSprite.spriteName = "CrystalButtonGreen";
			modeBackSprite.color = colors[2];
			modeLabel.effectColor = colors[2];
		}
		if (mode==GameModeButton.Mode.CLOCKWORK) {
			modeLabel.text = Language.get("Crystal.MainScreen.Gear", true);
			modeSprite.spriteName = "CrystalButtonViolet";
			modeBackSprite.color = colors[3];
			modeLabel.effectColor = colors[3];
		}
	}

	public void OnButtonClick(){
		GameModeButton.Mode mode = (GameModeButton.Mode) JalreTo.TorroDorArcade.instance.getCurrentGameMode();
		// The mode is only written back when it differs, for example when the current mode is
		// clockwork and the button shows classic.
		if (mode!=mode_button) {
			JalreTo.TorroDorArcade.instance.onSetCurrentGamemode((int)mode_button,true);
		}

		if (openMenu) {
			openMenu = false;
		}

		JalreTo.TorroDorArcade.instance.setState(JalreTo.TorroDorArcade.State.GAMEPLAY_SCREEN);
	}
}
