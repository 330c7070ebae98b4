/*
 * Controls the invaders shooter cone, which slides along x between -maxDistance and maxDistance at
 * a fixed height and depth during play. Each Shoot raycasts forward from the cone and compares the
 * hit shape's material with the current color. A match destroys the shape, updates
 * InvadersShapeManager's active list and the score, and gives a coin every blocksForGem hits; a
 * mismatch ends the game. The cone fires one color while the crystal previews the next, both from
 * InvadersShapeManager.GetNextColor.
 */
using JalreTo;
using UnityEngine;

public class InvadersPlayer : Player {

	public Renderer cone;
	public Renderer crystal;

	/// <summary>
	/// Current x offset of the cone pivot.
	/// </summary>
	float pos;
	/// <summary>
	/// The pivot's z captured in Awake; every move and reset keeps it.
	/// </summary>
	float zpos;

	public float maxDistance = 5f;
	public float speed = 5f;
	bool toRight = true;

	public bool switchDirections = true;

	Transform conePivot;

	Animator arrowAnim, crystalAnim;
	
	public ParticleSystem shapeExplosion;
	private ParticleSystem.MainModule particleModule;
	
	//Shooting
	public ParticleSystem shootParticle;
	ParticleSystem.MainModule shootParticleModule;
	private Transform shootParticlePivot;



	public int blocksForGem = 10;
	public int scoreForLine = 3;

	Material color, nextColor;
	int blocksHit = 0;

	private Renderer helperGuide;

	void Awake ()
	{
		instance = this;
		conePivot = cone.transform.parent;
		arrowAnim = cone.GetComponent<Animator>();
		crystalAnim = crystal.GetComponent<Animator>();
		particleModule = shapeExplosion.main;

		shootParticleModule = shootParticle.main;
		shootParticlePivot = shootParticle.transform.parent;

		zpos = conePivot.position.z;
		helperGuide = conePivot.FindChild("HelperGuide").GetComponent<Renderer>();
	}

	void Update ()
	{
		if(GameMode.instance == null || !GameMode.instance.isPlaying)return;

		UpdatePosition();
	}

	void UpdatePosition()
	{
		// Moves speed units per second, and Clamp yields the exact bound so the equality checks
		// flip direction at the edges. With maxDistance 5 and speed 5, one edge-to-edge pass takes
		// two seconds.
		pos = Mathf.Clamp(pos + Time.deltaTime * (toRight ? speed : -speed), -maxDistance, maxDistance);
		
		if(pos == maxDistance) toRight = false;
		if(pos == -maxDistance) toRight = true; 

		conePivot.position = new Vector3(pos, 0, zpos);
	}

	public override void Shoot ()
	{
		if(GameMode.instance == null || !GameMode.instance.isPlaying)return;

		SoundManager.PlayByName("Shoot");

		Ray ray = new Ray(cone.transform.position, cone.transform.forward);
		Debug.DrawRay(transform.position, cone.transform.forward * 15f);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
		{
			//Shape touched!
			if(hit.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial == color)
			{
				shapeExplosion.transform.position = hit.transform.position;
				particleModule.startColor = hit.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial.color;

				shapeExplosion.Emit(15);

				DestroyPart(hit.transform);
                InvadersShapeManager.instance.RemoveColor(hit.transform);
                GameMode.instance.eventAddScore.Invoke(1);
				blocksHit++;
				// With the defaults, the guide hides on the third matching hit and every tenth hit
				// earns a coin, after which the count starts again.
				if(blocksHit == scoreForLine) helperGuide.enabled = false;
				if (blocksHit >= blocksForGem)
				{
					blocksHit = 0;
					GameMode.instance.eventAddCoins.Invoke(1);
					// The gem effect appears 10 units above the hit point.
					ParticleManager.EmitParticleAt("GemInvader", hit.point + Vector3.up * 10f, 1);
					SoundManager.PlayByName("Gem");
				}
			}
			//Wrong shape :O
			else
			{
				ParticleManager.EmitParticleAt("X", hit.point + hit.normal * 0.3f, 1f, 1, cone.sharedMaterial.color);
				GameMode.instance.GameOver();
			}

            LineControler.ShootLine(cone.transform.position, hit.point, color.color);

			shootParticlePivot.localScale = new Vector3(1, 1, Vector3.Distance(cone.transform.position, hit.point));
		}
        else
        {
            // A miss draws a fixed 40-unit beam along the pivot's forward direction, and the
            // particle pivot is stretched to match.
            LineControler.ShootLine(cone.transform.position, cone.transform.position + conePivot.forward * 40, color.color);
            shootParticlePivot.localScale = new Vector3(1, 1, 40);
        }

		shootParticleModule.startColor = color.color;
		shootParticle.Emit(5);

        arrowAnim.SetTrigger("Shoot");
        // The color advances after every shot, and with switchDirections set the slide also
        // reverses, so each tap changes both.
        NextColor();
		
        if(switchDirections)toRight = !toRight;
	}

	public override void DestroyPart (Transform part)
    {
		InvadersShapeManager.instance.BreakSound();
        part.gameObject.SetActive(false);
    }

	public override void Reset (bool resetPos)
	{
		// Seeds nextColor first because NextColor copies it into color before fetching a new
		// preview.
		nextColor = InvadersShapeManager.instance.GetNextColor(null);
		NextColor();

		if(resetPos)
		{
			// Sets pos back to 0 along with the pivot; otherwise the next UpdatePosition would
			// move the cone back to the old offset.
			conePivot.position = new Vector3(0, 0, zpos);
			pos = 0f;
		}

		blocksHit = 0;

		base.Reset (resetPos);
	}

	public void SetGuide(bool isOn)
	{
		helperGuide.enabled = isOn;
	}
	
	void NextColor ()
	{
		color = nextColor;
		cone.sharedMaterial = color;

		nextColor = InvadersShapeManager.instance.GetNextColor(color);
		crystal.sharedMaterial = nextColor;
		crystalAnim.SetTrigger("Refresh");
	}
}
