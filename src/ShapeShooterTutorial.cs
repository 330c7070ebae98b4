/*
 * Shows first-run hints until they are dismissed. Start checks a PlayerPrefs flag: on first run it
 * loads localized texts and enables the hints, otherwise it turns off the whole object.
 * DontShowAnymore saves the flag so later launches skip them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShapeShooterTutorial : MonoBehaviour {

	public Animator matchColor;
    public Animator nextColor;

    public UILabel nextColorText;

    private UILabel matchColorText;
    
	public static ShapeShooterTutorial instance;

    [System.NonSerialized]
	public bool showTutos;
    
	void Start () {
		instance = this;
		if(PlayerPrefs.GetInt("ShapeShooterTuto", 0) == 0)
		{
            // The match label is fetched only on first run.
            matchColorText = matchColor.GetComponent<UILabel>();
			showTutos = true;
            matchColorText.text = Language.get("Tutorial.MatchColors");
            nextColorText.text = Language.get("Tutorial.NextColor");
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void ShowTuto(Animator a) {

		if(!showTutos) return;
		a.gameObject.SetActive(true);

	}

	public void HideTuto(Animator a) {

		if(!showTutos) return;
		a.SetTrigger("Out");

	}

	/// <summary>
	/// Unlike the other methods, this hides both hints whether or not hints are on.
	/// </summary>
	public void Reset() {

		matchColor.gameObject.SetActive(false);
        nextColor.gameObject.SetActive(false);

	}

	public void DontShowAnymore() {
    
		if(!showTutos) return;
		showTutos = false;

		PlayerPrefs.SetInt("ShapeShooterTuto", 1);
	}

}
