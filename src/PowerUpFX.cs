/*
 * Singleton hooks that play power-up effects.
 */
using UnityEngine;

public class PowerUpFX : MonoBehaviour
{

    public GameObject explosion;
    public Animator slowmoAnim;
    public ParticleSystem explosion2;

    public static PowerUpFX instance;

    void Awake()
    {
        instance = this;
    }

    public void Bomb()
    {
        // Disabling then enabling restarts the explosion object's effects from the start.
        explosion.SetActive(false);
        explosion.SetActive(true);
    }

    public void BombInvader()
    {
        explosion2.Play();
    }

    public void Slow()
    {
        slowmoAnim.SetTrigger("Slowmo");
    }
}
