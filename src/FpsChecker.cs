/*
 * Lowers the directional light's shadows when the frame rate stays below minFPS during play. Five
 * seconds of slow frames drop shadow resolution to Low. Five more turn shadows off and disable
 * this component.
 */
using UnityEngine;

public class FPSChecker : MonoBehaviour
{

	private float badTime = 0f;
	public Light directionalLight;
	private int quality = 2;
	public float minFPS = 50;

	// Update is called once per frame
	void Update ()
	{
		if(GameMode.instance != null && GameMode.instance.isPlaying && BadPerformance())
		{
			DropShadowQuality();
		}
	}

	bool BadPerformance()
	{
		// With minFPS 50, any frame longer than 0.02 seconds counts as slow.
		if(1f/Time.deltaTime < minFPS)
		{
			badTime+=Time.deltaTime;

			if(badTime > 5f)
			{
				badTime = 0;
				quality--;

				if(quality == 0)
				{
					this.enabled = false;
				}
				return true;
			}
		}
		else if(badTime > 0)
		{
			// Fast frames drain the timer at twice the rate, so short dips don't build up to a
			// drop.
			badTime-=Time.deltaTime*2f;
		}

		return false;
	}

	void DropShadowQuality()
	{
		switch(quality)
		{
			case 0: directionalLight.shadows = LightShadows.None; break;
			case 1: directionalLight.shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low; break;
		}
	}
}
