/*
 * Moves and uniformly scales one child particle system of the scene's single instance, then either
 * plays it as set up or emits a given count in a given start colour.
 */
using UnityEngine;

/// <summary>
/// Emits the scene's particle systems by name: each system is a child named after its effect.
/// </summary>
public class ParticleManager : MonoBehaviour {

    static ParticleManager instance;

    void Awake()
    {
        instance = this;
    }

    static ParticleSystem Place(string particleName, Vector3 position, float scale)
    {
        // Find searches direct children only, so each effect name must match one child's name
        // exactly.
        ParticleSystem system = instance.transform.Find(particleName).GetComponent<ParticleSystem>();
        system.transform.position = position;
        system.transform.localScale = Vector3.one * scale;
        return system;
    }

    public static void EmitParticleAt(string particleName, Vector3 position, float scale)
    {
        Place(particleName, position, scale).Play();
    }

    public static void EmitParticleAt(string particleName, Vector3 position, float scale, int count, Color color)
    {
        ParticleSystem system = Place(particleName, position, scale);
        ParticleSystem.MainModule main = system.main;
        // The colour stays set on the system, so later plain plays keep it.
        main.startColor = color;
        system.Emit(count);
    }
}
