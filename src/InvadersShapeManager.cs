/*
 * Spawns rows of falling shapes in five fixed lanes on a timer that speeds up, and tracks which
 * colors are on screen so the player's next color can always be matched. Each spawn records its
 * material and transform in activeColors, oldest first; GetNextColor reads that list, and when it
 * has to invent a color it queues the index in extraColors so that ColorToSpawn hands it to the
 * next spawned shape. RemoveColor drops entries as shapes die, and Reset destroys everything and
 * clears both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvadersShapeManager : MonoBehaviour {

    //variaveis dos inimigos

    private float spawnTimer;

    public float timeToSpawn = 2; //curva
    /// <summary>
    /// Current interval between rows; starts at timeToSpawn and shrinks by timeDecPerSpawn per row
    /// down to minTimeToSpawn.
    /// </summary>
    private float actualTimeToSpawn;

    public float timeDecPerSpawn = 0.05f; //curva

    public float minTimeToSpawn = 0.3f; //curva

    public float speed = 2f; //curva

    public GameObject shapePrefab;

    public Material[] colors;

    /// <summary>
    /// One entry per living shape in spawn order; index 0 is the oldest.
    /// </summary>
    public List<FpsActiveColor> activeColors;

    /// <summary>
    /// Color indexes promised to the player that must be used by the next spawns, first in first
    /// out.
    /// </summary>
    public List<int> extraColors;

    public Mesh[] fichas;

    private List<GameObject> spawnedShapes;


    public static InvadersShapeManager instance;

    /// <summary>
    /// Five lanes 4 units apart at x -8..8, all at y 8 and z 37.7.
    /// </summary>
    private Vector3[] slots;


    public AudioClip[] breakSounds;

    public InvaderThreshold[] thresholds;

    private int spawnedRows;

    private void Awake()
    {
        activeColors = new List<FpsActiveColor>();
        extraColors = new List<int>();
        spawnedShapes = new List<GameObject>();

        actualTimeToSpawn = timeToSpawn;

        slots = new Vector3[5];

        slots[0] = new Vector3(-8, 8, 37.7f);
        slots[1] = new Vector3(-4, 8, 37.7f);
        slots[2] = new Vector3(0, 8, 37.7f);
        slots[3] = new Vector3(4, 8, 37.7f);
        slots[4] = new Vector3(8, 8, 37.7f);

        instance = this;

    }

    private void Update()
    {
        if(GameMode.instance == null || !GameMode.instance.isPlaying)
            return;

        // spawnTimer starts at 0, so a row appears on the first playing frame.
        spawnTimer -= Time.deltaTime;

        if(spawnTimer <= 0)
        {
            // The decrement comes before the first row, so with defaults the first interval is
            // 1.95 s; after 34 rows it reaches the 0.3 s floor.
            actualTimeToSpawn -= timeDecPerSpawn;

            if(actualTimeToSpawn < minTimeToSpawn)
                actualTimeToSpawn = minTimeToSpawn;

            spawnTimer = actualTimeToSpawn;
            SpawnRow();
        }
    }

    private void SpawnRow()
    {
        List<Vector3> usedSlots = new List<Vector3>(slots);

        int toRemove = 0;

        for(int a = 0; a < thresholds.Length; a++)
        {
            // The first threshold whose [start, end) range holds the row count decides how many
            // lanes stay empty; if none matches, toRemove stays 0 and all five lanes fill.
            if(spawnedRows >= thresholds[a].start && spawnedRows < thresholds[a].end)
            {
                // minToSpawn and maxToSpawn feed the integer Random.Range, so the maximum is
                // exclusive: min 2 and max 4 spawns 2 or 3 shapes, removing 3 or 2 lanes.
                toRemove = slots.Length - Random.Range(thresholds[a].minToSpawn, thresholds[a].maxToSpawn);
                break;
            }
        }

        while(toRemove > 0)
        {
            toRemove--;
            usedSlots.RemoveAt(Random.Range(0, usedSlots.Count));
        }

        // Lanes are spawned in random order, so colors drawn from extraColors land in random
        // lanes.
        while(usedSlots.Count > 0)
        {
            int slot = Random.Range(0, usedSlots.Count);
            SpawnShape(usedSlots[slot]);
            usedSlots.RemoveAt(slot);
                
        }

        spawnedRows++;
    }

    private void SpawnShape(Vector3 p)
    {
        Transform t = Instantiate(shapePrefab, p, Quaternion.identity).transform;

        int colorIndex = ColorToSpawn();

        Material color = colors[colorIndex];


        FpsActiveColor active = new FpsActiveColor();

        active.color = color;
        active.transform = t;


        activeColors.Add(active);

        // The same index picks the material and the mesh, so fichas must be at least as long as
        // colors.
        t.GetComponent<InvadersShape>().Init(color, speed,fichas[colorIndex]);
        spawnedShapes.Add(t.gameObject);
    }

    /// <summary>
    /// Leaves spawnTimer alone; Reset is the call that zeroes it and clears the shapes.
    /// </summary>
    public void ResetSpawnTimer()
    {
        actualTimeToSpawn = timeToSpawn;
        spawnedRows = 0;
    }

    public void Reset()
    {
        spawnTimer = 0;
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

        // With nothing on screen, a random color is returned and queued so the next spawned shape
        // carries it.
        if(activeColors.Count == 0)
        {
            int colorIndex = Random.Range(0, colors.Length);
            extraColors.Add(colorIndex);
            return colors[colorIndex];
        }

        // If the player already holds the oldest shape's color, the second oldest is offered; with
        // only one shape, a random color is queued as above.
        if(actualColor == activeColors[0].color)
        {
            if(activeColors.Count < 2)
            {
                int colorIndex = Random.Range(0, colors.Length);
                extraColors.Add(colorIndex);
                return colors[colorIndex];
            }

            return activeColors[1].color;
        }
        else
        {

            return activeColors[0].color;
        }
    }

    private int ColorToSpawn()
    {
        int colorIndex;

        if(extraColors.Count > 0)
        {
            colorIndex = extraColors[0];
            extraColors.RemoveAt(0);
        }
        else
        {
            colorIndex = Random.Range(0, colors.Length);
        }

        return colorIndex;
    }

    public void RemoveColor(Transform sh)
    {
        // Removes only the first match found from the end; transforms are unique per shape, so at
        // most one entry goes.
        for(int a = activeColors.Count - 1; a >= 0; a--)
        {
            if(activeColors[a].transform == sh)
            {
                activeColors.RemoveAt(a);
                return;
            }
        }
    }

    public void BreakSound()
    {
        SoundManager.PlayClip(breakSounds[Random.Range(0, breakSounds.Length)]);
    }
}
