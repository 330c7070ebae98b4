using UnityEngine;

/// <summary>
/// The Gear mode's first-run hints, kept like ShapeShooterTutorial: shown until the player has
/// turned the ring once, then stored under "RingGameTuto" so later runs skip them.
/// </summary>
public class RingGameTutorial : MonoBehaviour {

    public static RingGameTutorial instance;

    public GameObject[] steps;

    [System.NonSerialized]
    public bool showTutorial;

    void Awake()
    {
        instance = this;
        showTutorial = PlayerPrefs.GetInt("RingGameTuto", 0) == 0;
    }

    /// <summary>
    /// Shows one step; -1 hides them all and marks the hints as seen.
    /// </summary>
    public void ShowStep(int step)
    {
        Reset();

        if (step < 0)
        {
            if (showTutorial) PlayerPrefs.SetInt("RingGameTuto", 1);
            showTutorial = false;
        }
        else if (showTutorial)
        {
            steps[step].SetActive(true);
        }
    }

    public void Reset()
    {
        foreach (GameObject step in steps)
            step.SetActive(false);
    }
}
