/*
 * Loads the "SwitchModesButtons" prefab at startup, anchors it to this object's parent, and wires
 * its button to GamesManager.switchGameMode.
 */
using UnityEngine;

public class ModesChanger : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject buttons = Instantiate(Resources.Load("SwitchModesButtons")) as GameObject;
        buttons.transform.SetParent(gameObject.transform);
        // SetParent keeps world scale, so local scale is reset.
        buttons.transform.localScale = Vector3.one;
        UIWidget w = buttons.GetComponent<UIWidget>();
        w.SetAnchor(transform.parent);
        w.ResetAndUpdateAnchors();
        UIButton b = buttons.GetComponentInChildren<UIButton>();
        // Needs GamesManager.instance, which is assigned in its Awake.
        EventDelegate.Set(b.onClick, GamesManager.instance.switchGameMode);
        UITexture t = buttons.GetComponentInChildren<UITexture>();
        t.depth = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
