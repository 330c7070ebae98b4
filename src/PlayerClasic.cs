/*
 * Rotating shooter that fires the cone's color at the target shapes. The cone holds the color
 * being shot and the cylinder previews the next one; PickColor moves the preview into the cone and
 * chooses a new preview from NewShapeManager's shapes. Shoot raycasts, scores or ends the game by
 * color match, and calls DestroyPart, which hides the hit part, notifies its NewShape and plays a
 * pooled explosion. Reset must run after NewShapeManager has a shape, since both read GetShape(0).
 */
using UnityEngine;

public class PlayerClasic : Player {
    public Renderer cone;

    public Renderer cilinder;

    private Transform conePivot;

    public float rotationSpeed = 1;

    public bool invertDirectionOnShoot = true; 
    private bool clockWise = true;

    private float angle;

    public ParticleSystem[] blockExplosion;

    private int explo;

    public bool gameOverWhenMiss;

    private Animator baseAnim;
    private Animator shootAnim;

    public ParticleSystem shootParticle;
    private int score;

    public float comboDuration = 2f;

    public int pointsPerGem = 10;

    void Awake()
    {
        Player.instance = this;
        // The cone's parent is the part that rotates; the cone itself carries the shot animator.
        conePivot = cone.transform.parent;
        shootAnim = cone.GetComponent<Animator>();
        baseAnim = cilinder.GetComponent<Animator>();
    }

    public override void Reset(bool resetPos)
    {
        if(resetPos)
        {
            clockWise = true;
            conePivot.rotation = Quaternion.identity;
            angle = 0;
        }

        // Seeds the preview with a color of the current target; PickColor then moves it into the
        // cone and picks a new preview.
        cilinder.sharedMaterial = NewShapeManager.instance.GetShape(0).GetRandomColor();

        PickColor();
    }

    private void Update()
    {
        if(GameMode.instance == null || !GameMode.instance.isPlaying)
            return;
        
       // The direction flips after each shot when invertDirectionOnShoot is set.
       if(clockWise)
       {
            RotatePointer(1);
       }
       else
       {
            RotatePointer(-1);
       }
    }

    private void RotatePointer(int s)
    {
        angle += rotationSpeed * Time.deltaTime * s;

        // Keeps angle within 0..360 degrees; rotationSpeed is in degrees per second.
        if(angle > 360)
            angle -= 360;
        else if(angle < 0)
        {
            angle += 360;
        }

        conePivot.rotation = Quaternion.Euler(0, angle, 0);
    }

    public override void Shoot()
    {

        if(GameMode.instance == null || !GameMode.instance.isPlaying)		
            return;
    	

        shootParticle.startColor = cone.sharedMaterial.color;

        SoundManager.PlayByName("Shoot");		


        Ray ray = new Ray(transform.position, cone.transform.forward);


        RaycastHit hit;

        if(Physics.Raycast(ray, out hit))
        {
            // The beam particle's parent is stretched along z to the hit distance.
            shootParticle.transform.parent.localScale = new Vector3(1, 1, Vector3.Distance(cone.transform.position, hit.point));

            // Compares shared material assets, so a match needs the same material object, not just
            // the same tint.
            if(hit.transform.GetComponent<Renderer>().sharedMaterial == cone.sharedMaterial)
            {
                // Trigger colliders are gems: a matching hit on one adds a coin on top of the part
                // hit.
                if(hit.collider.isTrigger)
                {
                    GameMode.instance.eventAddCoins.Invoke(1);
                    ParticleManager.EmitParticleAt("Gem", hit.point, 1);
                    SoundManager.PlayByName("Gem");
                }

                // Hits within 4 units of the world origin, near the shapes' center, get an extra
                // effect.
                if(hit.point.magnitude < 4)
                {
                    ParticleManager.EmitParticleAt("NearFx (1)", hit.point, 1, 15, cone.sharedMaterial.color);
                }

                LineControler.ShootLine(cone.transform.position, hit.point, cone.sharedMaterial.color);
                DestroyPart(hit.transform);

                score = JalreTo.TorroDorArcade.instance.getScore();

                // Each case fires only when the score after this hit equals that exact value.
                switch(score)
                {
                case 2: //para o tuto se o usuário atirar nas cores iguais
                    ShapeShooterTutorial.instance.HideTuto(ShapeShooterTutorial.instance.matchColor);
                    ShapeShooterTutorial.instance.ShowTuto(ShapeShooterTutorial.instance.nextColor);
                    break;
                case 5://Para o tuto ao usuário atirar na próxima cor
                    ShapeShooterTutorial.instance.HideTuto(ShapeShooterTutorial.instance.nextColor);
                    ShapeShooterTutorial.instance.DontShowAnymore();
                    break;
                case 10:
                    AFBase.GameServices.instance.ReportProgress(0, 100d);
                    break;
                case 20:
                    AFBase.GameServices.instance.ReportProgress(1, 100d);
                    break;
                case 30:
                    AFBase.GameServices.instance.ReportProgress(2, 100d);
                    break;
                case 50:
                    AFBase.GameServices.instance.ReportProgress(3, 100d);
                    break;
                case 100:
                    AFBase.GameServices.instance.ReportProgress(4, 100d);
                    break;
                case 120:
                    AFBase.GameServices.instance.ReportProgress(5, 100d);
                    break;
                case 150:
                    AFBase.GameServices.instance.ReportProgress(6, 100d);
                    break;
                case 180:
                    AFBase.GameServices.instance.ReportProgress(7, 100d);
                    break;
                case 200:
                    AFBase.GameServices.instance.ReportProgress(8, 100d);
                    break;
                }
            }
            else
            {
                LineControler.ShootLine(cone.transform.position, hit.point, cone.sharedMaterial.color);
                JalreTo.GameplayScreen_Custom.ShakeScore();
                // The marker sits 0.3 units out from the surface along its normal and one unit up.
                ParticleManager.EmitParticleAt("X", hit.point + hit.normal * 0.3f + Vector3.up, 1, 1, cone.sharedMaterial.color);

                // A wrong color ends the game only when tutorials are not showing.
                if(!ShapeShooterTutorial.instance.showTutos)
                {
                    GameMode.instance.GameOver();
                }
            }
        }
        else
        {
            if(gameOverWhenMiss)
            {
                GameMode.instance.GameOver();
            }

            // Aims at a point 10 units from the world origin along the pivot's forward, and the
            // beam is given a fixed length of 10.
            LineControler.ShootLine(cone.transform.position, conePivot.forward * 10, cone.sharedMaterial.color);
            shootParticle.transform.parent.localScale = new Vector3(1, 1, 10);

            // On a miss the color advances only while the target has more than one part left.
            if(NewShapeManager.instance.GetShape(0).GetSidesLeft() > 1)
                PickColor();
        }

        shootAnim.SetTrigger("Shoot");

        if(invertDirectionOnShoot)
        {
            clockWise = !clockWise;
        }

        // Emits one particle per whole unit of beam length: a hit 7.8 units away emits 7.
        shootParticle.Emit((int)shootParticle.transform.parent.localScale.z);
    }

    public override void DestroyPart(Transform part)
    {
        part.gameObject.SetActive(false);
        NewShape shape = part.parent.GetComponent<NewShape>();
        // Reports the cone's color, which equals the part's color because Shoot checked the match
        // first.
        shape.PartDestroyed(cone.sharedMaterial);

        // blockExplosion is used as a ring: each break takes the next system and wraps to 0 after
        // the last.
        ParticleSystem.ShapeModule s = blockExplosion[explo].shape;

        s.mesh = part.GetComponent<MeshFilter>().mesh;

        blockExplosion[explo].transform.position = part.position;
        blockExplosion[explo].transform.localScale = part.lossyScale;
        blockExplosion[explo].transform.rotation = part.rotation;
        blockExplosion[explo].startColor = cone.sharedMaterial.color;
        // Turning the object off and on restarts the effect before emitting.
        blockExplosion[explo].gameObject.SetActive(false);
        blockExplosion[explo].gameObject.SetActive(true);
        // Particle count scales with the shape's width: scale 4 emits 80.
        blockExplosion[explo].Emit((int)(part.parent.localScale.x * 20));
        explo++;

        if(explo >= blockExplosion.Length)
            explo = 0;
		
        // The hit may have removed the target, so GetShape(0) can already be the next shape. The
        // color is kept only when the current first shape has exactly one part left and the hit
        // shape is not that first shape.
        if(NewShapeManager.instance.GetShape(0).GetSidesLeft() != 1 || shape == NewShapeManager.instance.GetShape(0))
        {
            PickColor();
        }
    }

    private void PickColor()
    {
        cone.sharedMaterial = cilinder.sharedMaterial;

        // With several parts left, the preview is another color of the target, other than the one
        // now in the cone.
        if(NewShapeManager.instance.GetShape(0).GetSidesLeft() > 1)
        {
            cilinder.sharedMaterial = NewShapeManager.instance.GetShape(0).GetNextColor(cone.sharedMaterial);
        }
        else if(cone.sharedMaterial == NewShapeManager.instance.GetShape(0).getColors()[0])
        {
            // The cone now holds the target's last color, so the preview comes from the following
            // shape; with at most one active shape, a reserve is requested, or an existing reserve
            // becomes live.
            if(NewShapeManager.instance.GetActiveShapesCount() <= 1)
            {
                NewShape s = NewShapeManager.instance.SpawnShape(true);
                cilinder.sharedMaterial = s.GetNextColor(cone.sharedMaterial);
            }
            else
            {
                cilinder.sharedMaterial = NewShapeManager.instance.GetShape(1).GetNextColor(cone.sharedMaterial);
            }

        }
        else
        {
            // The cone holds a color the target no longer has, so the preview becomes its
            // remaining color and the next shot can finish it.
            cilinder.sharedMaterial = NewShapeManager.instance.GetShape(0).getColors()[0];
        }

        baseAnim.SetTrigger("Refresh");
    }
}
