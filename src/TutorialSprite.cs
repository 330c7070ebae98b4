/*
 * Raises widget depths during tutorial steps. Each TutorialSprite lists states paired with a depth
 * offset. ChangeDepth records the widgets' original depths on its first call. On each call it then
 * sets every widget to its original depth plus the offset of each entry matching the new state.
 */
using UnityEngine;

[System.Serializable]
public class TutorialSpriteState
{
	public int spriteDepth;
	public Tutorial_Manager_Crystal.TutorialState tutoState;
}

[System.Serializable]
public class TutorialSprite
{
	public TutorialSpriteState[] tutorial_sprite_state;
	public Transform sprite;

	private UIWidget[] widgets;

	[HideInInspector] private int[] widgetNormalDepths;

	private bool checkWidgets = true;

	public void SetWidgets()
	{

		// Includes inactive children; captured only once, because checkWidgets is cleared before
		// the first call.
		widgets = sprite.GetComponentsInChildren<UIWidget>(true);

		widgetNormalDepths = new int[widgets.Length];

		for(int i = 0; i < widgetNormalDepths.Length; i++)
		{
			widgetNormalDepths[i] = widgets[i].depth;
		}
	}

	public void ChangeDepth(Tutorial_Manager_Crystal.TutorialState newState)
	{
		if(checkWidgets)
		{
			checkWidgets = false;
			SetWidgets();
		}

		foreach (TutorialSpriteState spriteState in tutorial_sprite_state)
		{
			if(spriteState.tutoState == newState)
			{
				for(int i = 0; i < widgetNormalDepths.Length; i ++)
				{
					// Offsets are added to the stored originals, so they don't build up: base 5
					// with offset 100 gives 105, and an entry with offset 0 gives 5 again. A state
					// with no entry leaves depths as they were.
					widgets[i].depth = widgetNormalDepths[i] + spriteState.spriteDepth;
				}
			}
		}
	}
}
