/*
 * Runs the enemy shooter in the ring game. While the mode is playing and the shooter is active,
 * Update starts a cycle: pick a random color, spin the arrow to a quarter based on the ring's
 * rotation and the score, squash it, then raycast. A hit on a target of the same material scores;
 * any other hit breaks a ring part and ends the round. Each shot quickens the pace, and Revive
 * slows it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public struct FpsActiveColor
{
    public Material color;
    public Transform transform;
}

public class ShootersController : MonoBehaviour
{
    public static ShootersController instance;

    public bool active;


    public GameObject crystal;
    public GameObject arrow, arrowPivot;

    /// <summary>
    /// Seconds between shots. Each shot adds the step: 1, 0.92125, and so on until 0.29125 after nine
    /// shots; the tenth stops at the 0.2625 minimum.
    /// </summary>
    public float shootFrecuency = 1; //Time
    public float minimumShootFrecuency = 0.2625f;
    public float shootFrecuencyStep = -0.07875f; //Dynamic frecuency
    public float delayBeforeShoot = 0.9f; //Time

    public Material initialColor;
    public List<Material> colors;
    public List<AudioClip> breakSounds;

    public float rotationTime;

    int rotationCounter;

    /// <summary>
    /// Set from the start of a cycle until Shoot ends it, or until ResetShoot clears it after a
    /// revive, so Update never overlaps two cycles.
    /// </summary>
    bool shooting = false;
    float shootTicker = 0f;

    int goodHits = 0;

    bool onRevive;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        shooting = false;
        shootTicker = 0;
        rotationTime = shootFrecuency;
        goodHits = 0;
    }

    void Update()
    {
        if (GameMode.instance == null || !GameMode.instance.isPlaying)
            return;

        // A full cycle is the wait of shootFrecuency, the spin of rotationTime (kept equal to it)
        // and the 0.9-second squash: about 1 + 1 + 0.9 = 2.9 s at first and 0.2625 × 2 + 0.9 =
        // 1.425 s at the minimum.
        if (active && !shooting)
        {
            shootTicker += Time.deltaTime;

            if (shootTicker > shootFrecuency)
            {
                shooting = true;
                shootTicker = 0f;

                PickColors(arrow);
                Spin(arrow);
            }
        }
    }

    void PickColors(GameObject shooter)
    {
        shooter.GetComponent<MeshRenderer>().sharedMaterial = colors[Random.Range(0, colors.Count)];
        crystal.GetComponent<MeshRenderer>().sharedMaterial = shooter.GetComponent<MeshRenderer>().sharedMaterial;
        crystal.GetComponent<Animator>().SetTrigger("Grow");

        SoundManager.PlayByName("Blop");
    }

    void Spin(GameObject shooter)
    {
        int currentRot = Player.instance.GetComponent<PlayerRing>().rotationCounter;
        int myRot = colors.IndexOf(shooter.GetComponent<MeshRenderer>().sharedMaterial);
        int delta = 2;
        // Example: color index 1 and ring counter 3 give (1 + 3 + 2) % 4 = 2; at score 5 the odd
        // branch adds 2, so (2 + 2) % 4 = 0, a target of 0 degrees.
        int calcRot = (myRot + currentRot + delta) % 4;

        // Extra quarter turns added to calcRot, chosen by score: none at 0, fixed patterns up to
        // 20, then random values (integer Random.Range excludes its upper bound) of 1–2 up to 30,
        // 1–3 up to 40, and 0–3 beyond; the first spin after a revive adds none.
        int numTurn = 0;

        int score = TorroDorArcade.instance.getScore();

        if (score == 0)
        {
            numTurn = 0;
        }
        else if (score <= 2)
        {
            numTurn = 1;
        }

        else if (score <= 8)
        {

            if (score % 2 == 1)
                numTurn = 2;

            else
                numTurn = 1;
        }

        else if (score <= 11)
        {
            numTurn = 2;
        }

        else if (score <= 13)
        {
            numTurn = 1;
        }

        else if (score <= 14)
        {
            numTurn = 3;
        }

        else if (score <= 16)
        {
            numTurn = 1;

        }

        else if (score <= 18)
        {
            numTurn = 3;

        }

        else if (score <= 20)
        {
            numTurn = 1;
        }

        else if (score <= 30)
            numTurn = Random.Range(1, 3);

        else if (score <= 40)
            numTurn = Random.Range(1, 4);

        else
            numTurn = Random.Range(0, 4);

		if (onRevive) {
			onRevive = false;
			numTurn = 0;
		}

        rotationCounter = (calcRot + numTurn) % 4;

        float toAngle = 90 * rotationCounter;

        // iTween calls Preshot and then Shoot on this object by name when each tween ends, so
        // renaming either method breaks the chain.
        iTween.RotateTo(arrowPivot, iTween.Hash
            (
            "y", toAngle,
            "time", rotationTime,
            "oncompletetarget", gameObject,
            "oncomplete" , "Preshot",
            "oncompleteparams", shooter
            )
        );
    }

    void Preshot(GameObject shooter)
    {
        iTween.ScaleTo(shooter, iTween.Hash(
            "scale", new Vector3(1.25f, 0.5f, 1.25f),
            "time", delayBeforeShoot,
                        "oncompletetarget", gameObject,
            "oncomplete", "Shoot",
            "oncompleteparams", shooter

            ));
    }

    void Shoot(GameObject shooter)
    {
        SoundManager.PlayByName("Shoot");

        shooter.GetComponent<Animator>().SetTrigger("Shoot");

        var ray = new Ray(shooter.transform.position, shooter.transform.forward);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            LineControler.ShootLine(shooter.transform.position, hit.point, shooter.GetComponent<Renderer>().sharedMaterial.color);
            
            ParticleManager.EmitParticleAt("NearFx (1)", hit.point, 1, 15, shooter.GetComponent<Renderer>().sharedMaterial.color);
            
            // The two shared materials are compared as objects, not by color, so a target counts
            // only if it uses the exact material the arrow was given.
            if (hit.transform.GetComponent<Renderer>().sharedMaterial == shooter.GetComponent<Renderer>().sharedMaterial)
            {
                RingGameTutorial.instance.ShowStep(-1);

                SoundManager.PlayClip(breakSounds[goodHits]);
                GameMode.instance.eventAddScore.Invoke(1);
                hit.transform.GetComponent<Animator>().SetTrigger("Hit");

                // With five break sounds, for example, every fifth match in a row (goodHits 4)
                // also pays a coin before the index wraps to 0.
                if (goodHits == breakSounds.Count - 1)
                {
                    GameMode.instance.eventAddCoins.Invoke(1);
                    ParticleManager.EmitParticleAt("Gem", hit.point, 1);
                    SoundManager.PlayByName("Gem");
                }

                goodHits = (goodHits + 1) % breakSounds.Count;
            }
            else
            {
                iTween.StopByName("Rotation");

                GameMode.instance.isPlaying = false;

                Player.instance.DestroyPart(hit.transform);

                GameMode.instance.GameOver();
            }
        }

        // The pace quickens after every shot, whether it hits, misses or hits nothing, and never
        // drops below the minimum.
        if (instance.shootFrecuency > minimumShootFrecuency)
            instance.shootFrecuency = Mathf.Max(instance.shootFrecuency + shootFrecuencyStep, minimumShootFrecuency);
        else
            instance.shootFrecuency = minimumShootFrecuency;

        rotationTime = instance.shootFrecuency;
        shooting = false;
    }

    public void Reset(bool hard_reset)
    {
        // Only a hard reset changes anything: it returns to a pace of one second and the initial
        // color, and turns the arrow back to 0 degrees.
        if (hard_reset)
        {
            active = false;
            goodHits = 0;
            rotationTime = shootFrecuency = 1;

            rotationCounter = 0;

            crystal.GetComponent<MeshRenderer>().sharedMaterial = initialColor;
            arrow.GetComponent<Renderer>().sharedMaterial = initialColor;

            iTween.RotateTo(arrowPivot, iTween.Hash
                (
                "y", 0,
                "time", rotationTime
                )
            );
        }
    }

    public void Revive()
    {
        // Slows the pace by 25%, capped at 1: from the 0.2625 minimum it becomes 0.328125. Setting
        // shooting keeps Update from starting a cycle until ResetShoot clears it.
        if (shootFrecuency * 1.25f >= 1)
            rotationTime = shootFrecuency = 1;
        else
            rotationTime = shootFrecuency = shootFrecuency * 1.25f;

        iTween.Stop(arrowPivot);
        iTween.Stop(arrow);
        onRevive = true;
        shooting = true;
        shootTicker = 0f;

        crystal.GetComponent<MeshRenderer>().sharedMaterial = initialColor;
        arrow.GetComponent<Renderer>().sharedMaterial = initialColor;

        StartCoroutine(ResetShoot());

        iTween.RotateTo(arrowPivot, iTween.Hash
            (
           "y", 0,
           "time", 1f
               )
           );
    }

    IEnumerator ResetShoot()
    {
        // A slower pace gives a shorter wait: at 0.328125 the next cycle can start after 2 −
        // 0.328125 = 1.671875 s, and at 1 after 1 s.
        var timeToShoot = 2 - shootFrecuency;

        yield return new WaitForSeconds(timeToShoot);

        shooting = false;
    }
}
