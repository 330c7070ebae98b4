/*
 * Controls the first-person shooter cone, which sweeps left and right around the vertical axis
 * during play. Each Shoot raycasts along the cone and compares the hit shape's material with the
 * current color. A match destroys the shape, removes it from FpsShapeManager's active list and
 * adds score, with a coin every blocksForGem hits; a mismatch ends the game. The cone holds the
 * color being fired and the crystal previews the next one, both taken from
 * FpsShapeManager.GetNextColor.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class FpsPlayer : Player {

	public Renderer cone;
	public Renderer crystal;

	public float maxAngle = 30f;
	public float speed = 5f;
	bool toRight = true;

	public bool switchDirections = true;

	Transform conePivot;
	float angle = 0;

	Animator arrowAnim, crystalAnim;
	
	public ParticleSystem shapeExplosion;
	private ParticleSystem.MainModule particleModule;
	
	//Shooting
	public ParticleSystem shootParticle;
	ParticleSystem.MainModule shootParticleModule;
	private Transform shootParticlePivot;

	public int blocksForGem = 10;
	public int scoreForLine = 3;

	/// <summary>
	/// Shooting color and preview color, compared by reference against the shared materials that
	/// the manager hands out from its colors array.
	/// </summary>
	Material color, nextColor;
	/// <summary>
	/// Matching hits since the last gem; cleared by Reset and on each gem.
	/// </summary>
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
		helperGuide = conePivot.FindChild("HelperGuide").GetComponent<Renderer>();
	}

	void Update ()
	{
		if(GameMode.instance == null || !GameMode.instance.isPlaying)return;

		UpdateRotation();
	}

	void UpdateRotation ()
	{
		// Angle is in degrees and advances speed degrees per second. Clamp returns the exact
		// bound, so the equality tests below flip direction right at plus or minus maxAngle.
		angle += Time.deltaTime * (toRight ? speed : -speed);
		angle = Mathf.Clamp(angle, -maxAngle, maxAngle);
		
		if(angle == maxAngle) toRight = false;
		if(angle == -maxAngle) toRight = true; 

		conePivot.rotation = Quaternion.Euler(Vector3.up * angle);
	}

	public override void Shoot ()
	{
		if(GameMode.instance == null || !GameMode.instance.isPlaying)return;

		SoundManager.PlayByName("Shoot");

		Ray ray = new Ray(transform.position, cone.transform.forward);
        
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

				// Deactivating instead of destroying keeps the object in the manager's
				// spawnedShapes, so the manager's Reset still destroys it.
				DestroyPart(hit.transform);
                FpsShapeManager.instance.RemoveColor(hit.transform);
                GameMode.instance.eventAddScore.Invoke(1);
				blocksHit++;
				// With the default scoreForLine 3, the aiming guide hides after the third matching
				// hit; with blocksForGem 10, the tenth hit awards a coin and restarts the count.
				if(blocksHit == scoreForLine) helperGuide.enabled = false;
				if (blocksHit >= blocksForGem)
				{
					blocksHit = 0;
					GameMode.instance.eventAddCoins.Invoke(1);
					ParticleManager.EmitParticleAt("Gem", hit.point, 1);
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

			// Stretches the shot particle pivot along z to the beam length, so the particles span
			// from the cone to the hit point.
			shootParticlePivot.localScale = new Vector3(1, 1, Vector3.Distance(cone.transform.position, hit.point));
		}
        else
        {
            // On a miss the beam is drawn a fixed 15 units along the pivot's forward direction.
            LineControler.ShootLine(cone.transform.position, cone.transform.position + conePivot.forward * 15f, color.color);
            shootParticlePivot.localScale = new Vector3(1, 1, 15);
        }

		shootParticleModule.startColor = color.color;
		shootParticle.Emit(5);

        arrowAnim.SetTrigger("Shoot");
        // The color advances after every shot, hit or miss, and with switchDirections set the
        // sweep reverses as well.
        NextColor();
		
        if(switchDirections)toRight = !toRight;
	}

	public override void DestroyPart(Transform part)
    {
        part.gameObject.SetActive(false);
		FpsShapeManager.instance.BreakSound();
    }

	public override void Reset (bool resetPos)
	{
		// Seeds nextColor first because NextColor copies it into color before fetching a new
		// preview, so both the cone and the crystal get a color.
		nextColor = FpsShapeManager.instance.GetNextColor(null);
		NextColor();

		blocksHit = 0;

		if(resetPos)
		{
			conePivot.rotation = Quaternion.identity;
		}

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

		nextColor = FpsShapeManager.instance.GetNextColor(color);
		crystal.sharedMaterial = nextColor;
		crystalAnim.SetTrigger("Refresh");
	}
}
