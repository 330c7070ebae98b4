/*
 * Expands and collapses a mode-select panel by reversing a TweenWidth between its original
 * endpoints, and keeps a MainMode_Button in step with it. Awake caches the endpoints. OnEnable
 * snaps the panel open or closed. SetNextWidth flips isOpen and replays the tween. SetPanelAlpha
 * updates the button, the alpha and the sprite for the current state.
 */
using UnityEngine;

public class ModeSelectAnimation : MonoBehaviour {
	
	public int tween_start;
	public int tween_finish;
	
	TweenWidth tweenWidth;
	public bool isOpen;
	
	UIWidget widget;
	public UIPanel panel;
	public MainMode_Button modeButton;
	public UISprite modeSelectSprite;

	void Awake(){
		// Awake runs before OnEnable, so the first enable sees this flag set, while OnButtonClick
		// clears it.
		modeButton.openMenu = true;
		tweenWidth = GetComponent<TweenWidth>();
		widget = GetComponent<UIWidget>();
		
		// The endpoints are captured once because later calls overwrite from and to.
		tween_start = tweenWidth.from;
		tween_finish = tweenWidth.to;
		
		modeSelectSprite.GetComponentInChildren<UILabel>().text = Language.get("Crystal.MainScreen.ModeSelect", true);
	}
	
	void Start () {

	}
	
	/// <summary>
	/// The menu opens only after the tutorial is finished. Otherwise it closes. Either way the button
	/// shows the current mode without animating.
	/// </summary>
	void OnEnable(){	
		if (modeButton.openMenu && Tutorial_Manager_Crystal.instance.IsTutorialFinished()) {
			SetToOpen();
			modeButton.SetToModeSelected(false);
		}else {
			SetToClose();
			modeButton.SetToModeSelected(false);
		}
	}
	
	void SetToClose(){
		isOpen = false;
		widget.width = tween_start;
		// A near-zero alpha hides the panel, and SetPanelAlpha raises it back to 1 while isOpen is
		// false.
		panel.alpha = 0.01f;
		tweenWidth.from = tween_start;
		tweenWidth.to = tween_finish;
		tweenWidth.ResetToBeginning();
	}
	
	void SetToOpen(){
		panel.alpha = 1f;
		isOpen = true;
		// Opening plays the tween from tween_finish back to tween_start, the reverse of closing.
		tweenWidth.from = tween_finish;
		tweenWidth.to = tween_start;
		tweenWidth.ResetToBeginning();
	}
	
	public void SetNextWidth(){
		isOpen = !isOpen;
		UpdateTween();
	}
	
	void UpdateTween(){
		
		if (isOpen) {
			tweenWidth.from = tween_finish;
			tweenWidth.to = tween_start;
			tweenWidth.ResetToBeginning();
		}else{
			panel.alpha = 0.01f;
			tweenWidth.from = tween_start;
			tweenWidth.to = tween_finish;
			tweenWidth.ResetToBeginning();
		}
	}
	
	void SetModeSelectSprite(){
		if (isOpen) {
			modeSelectSprite.spriteName = "CrystalButtonModesOpen";
		}else {
			modeSelectSprite.spriteName = "CrystalButtonModesClose";
		}
	}

	public void SetPanelAlpha(){
		// When closed, the button falls back to classic; when open, it animates to the current
		// mode.
		if(!isOpen){
			modeButton.SetToClassic();
			panel.alpha = 1f;
		}else{
			modeButton.SetToModeSelected(true);
		}
		
		SetModeSelectSprite();
	}

	void Update () {
	}
	
}
