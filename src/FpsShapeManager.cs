/*
 * Spawns and tracks the first-person mode's shapes and chooses the player's colors. Update spawns
 * shapes on a shrinking interval and records each one in activeColors in spawn order. The player's
 * hits remove entries through RemoveColor. GetNextColor mostly hands out the color of the oldest
 * shape still active. When it picks a color of its own, it queues that index in extraColors so
 * ColorToSpawn spawns a matching shape next.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using System;

public class FpsShapeManager : MonoBehaviour {

	public float timeToSpawn = 2f, timeDecPerSpawn = 0.05f, minTimeToSpawn = 0.3f;
	float spawnTimer;

	public float speed = 2;

	float actualTimeToSpawn;

	public GameObject shapePrefab;
	public Material[] colors;
	public List<FpsActiveColor> activeColors;
    public List<int> extraColors;
	/// <summary>
	/// Indexed by the same color index as colors, so it needs at least as many entries as colors.
	/// </summary>
	public Mesh[] fichas;
	
	List<GameObject> spawnedShapes;

	public static FpsShapeManager instance;

	/// <summary>
	/// How many purely random colors GetNextColor still gives out before it goes back to the active
	/// shapes.
	/// </summary>
	private int randomColors;

	public AudioClip[] breakSounds;

	void Awake ()
	{
		activeColors = new List<FpsActiveColor>();
		extraColors = new List<int>();
		
		spawnedShapes = new List<GameObject>();

		actualTimeToSpawn = timeToSpawn;

		instance = this;
	}

	void Update ()
	{
		if(GameMode.instance == null || !GameMode.instance.isPlaying) return;

		spawnTimer-=Time.deltaTime;

		if(spawnTimer <= 0)
		{
			// With the defaults 2, 0.05 and 0.3, the first interval is 1.95 seconds and it reaches
			// the 0.3 floor after 34 spawns. Reset sets spawnTimer to 0, so the first shape
			// appears on the first frame of play.
			actualTimeToSpawn -= timeDecPerSpawn;
			if(actualTimeToSpawn < minTimeToSpawn) actualTimeToSpawn = minTimeToSpawn; 
			spawnTimer = actualTimeToSpawn;

			SpawnShape();
		}
	}

	public void BreakSound()
	{
		SoundManager.PlayClip(breakSounds[UnityEngine.Random.Range(0, breakSounds.Length)]);
	}

	void SpawnShape ()
	{
        var ball = Instantiate(shapePrefab, transform.position, Quaternion.identity);
        Transform s = ball.transform;
        int colorIndex = ColorToSpawn();
        Material mat = colors[colorIndex];

        FpsActiveColor sh = new FpsActiveColor();
        sh.color = mat;
        sh.transform = s;

        activeColors.Add(sh);

		s.GetComponent<FpsShape>().Init(mat, speed, fichas[colorIndex]);
		spawnedShapes.Add(s.gameObject);
	}

	public void Reset ()
	{
		actualTimeToSpawn = timeToSpawn;
		spawnTimer = 0;

		// Destroys every spawned shape, including those the player has deactivated. extraColors is
		// cleared as well, so queued colors do not carry into the next run.
		while(spawnedShapes.Count > 0)
		{
			Destroy(spawnedShapes[0]);
			spawnedShapes.RemoveAt(0);
		}
		
		activeColors.Clear();
        extraColors.Clear();
	}

    public Material GetNextColor(Material actualColor)
    {
        if (randomColors > 0)
        {
            randomColors--;   	
            return GetRandomColor(false);
        }
   
		// The integer Range excludes the upper bound, giving -1 to 2; a value of 0 or less means
		// no random run follows.
		randomColors = UnityEngine.Random.Range(-1, 3);
		if(activeColors.Count == 0)
		{
			return GetRandomColor(true);
		}
		
		// If the player already holds the oldest shape's color, the second oldest is offered
		// instead; with only one active shape, a random color is queued for spawning.
		if(actualColor == activeColors[0].color)
		{
			if(activeColors.Count < 2)
			{
				return GetRandomColor(true);
			}
			return activeColors[1].color;
		}

		return activeColors[0].color;
    }

    Material GetRandomColor(bool addToList)
    {
        int r = UnityEngine.Random.Range(0, colors.Length);
        Material mat = colors[r];
        if (addToList)
            extraColors.Add(r);
        return mat;
    }

	int ColorToSpawn()
    {
        int r;                        
		if(extraColors.Count > 0) 
        { 
            r = extraColors[0]; 
            extraColors.RemoveAt(0); 
        } 
        else 
        {
            r = UnityEngine.Random.Range(0, colors.Length);
        }
		return r;
    }

    public void RemoveColor(Transform sh)
    {
        // Searches by transform from the newest entry and removes only the first match.
        for (int i = activeColors.Count - 1; i >= 0; i--)
        {
            if (activeColors[i].transform == sh)
            {
                activeColors.RemoveAt(i);
                return;
            }
        }
    }
}
