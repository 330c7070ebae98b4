/*
 * Owns the shape targets: spawns them with difficulty that rises per spawn, keeps the active list
 * in order (index 0 is the current target), and can hold one disabled spawned shape in reserve.
 * Update releases that reserve when a bomb timer is over and the newest shape has shrunk enough,
 * or spawns when nothing is active. The player queries shapes through GetShape and asks for a
 * reserve shape when it needs a next color; Reset, Bomb and DestroyAllShapes clear the field in
 * different ways.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewShapeManager : MonoBehaviour {

    public static NewShapeManager instance;

    public GameObject[] shapesPrefab;

    private List<NewShape> activeShapes;

    public Material[] colors;

    public AudioClip[] breakSounds;

    //variaveis para o spawn das formas

    [Space(10)]
    public float startSize = 4; //arcade
    public float sizeAddPerSpawn = 0.01f; //curva
    private float sizeSpeed;
    public float maxSizeSpeed = 1.3f; //curva
    public float minSize = 0.5f;//arcade

    [Space(10)]
    public float rotationSpeed; //arcade
    public float addRotSpeedPerSpawn = 0.1f; //arcade

    [Space(10)]
    public float spawnDelay = 1.5f; //arcade
    private float spawnTimer;
    public float decreaseDelayOnSpawn = 0.01f; //arcade
    private float actualSpawnDelay;
    public float minSpawnDelay = 0.5f;//arcade

    [Space(10)]
    public float gameOverSize = 0.6f;

    private int spawned;

    /// <summary>
    /// A shape already built but disabled; SpawnShape activates it before building any new one.
    /// </summary>
    private NewShape inactiveShape;

    public bool breakSingleBlock = true;

    [Space(10)]
    public int minSpawnsForSixSide = 10;
    public int minSpawnsForArrows = 15;

    /// <summary>
    /// Below the play plane so new shapes rise into place; only the first shape after Reset is
    /// placed at the origin.
    /// </summary>
    private Vector3 spawnPos = new Vector3(0, -2, 0);
   

    public float GetSpawnTimer()
    {
        return spawnTimer;
    }


    private void Awake()
    {
        instance = this;
        activeShapes = new List<NewShape>();
    }

    private void Update()
    {
        if(GameMode.instance.bombTimer <= 0 )
        {
            // && binds tighter than ||: spawn when no shape is active, or when a reserve exists
            // and the newest active shape's x scale is below 2.4.
            if(activeShapes.Count == 0 || inactiveShape != null && activeShapes[activeShapes.Count - 1].transform.localScale.x < 2.4f)
            {              
                SpawnShape();
            }
        }
    }

    public NewShape SpawnShape(bool inactive = false)
    {
        // Returns the reserve regardless of the inactive argument, so asking for a reserve while
        // one exists makes it live.
        if(inactiveShape != null)
        {
            NewShape s = inactiveShape;
            inactiveShape = null;
            activeShapes.Add(s);
            s.enabled = true;
            return s;
        }

        int toSpawn = 0;

        if(GameMode.instance != null && GameMode.instance.testing)
        {
            // Testing always uses the last prefab.
            toSpawn = shapesPrefab.Length - 1;
        }
        else if(spawned > 0)
        {

			// The first shape uses prefab 0. Up to minSpawnsForSixSide, indexes run 1 to Length−3
			// (Length 6 gives 1..3); above it, 0 to Length−2; above minSpawnsForArrows, any
			// prefab.
			if(spawned > minSpawnsForArrows)
			{
				toSpawn = Random.Range(0, shapesPrefab.Length);
			}
			else if(spawned > minSpawnsForSixSide)
			{
				toSpawn = Random.Range(0, shapesPrefab.Length - 1);			
			}
			else
			{
				toSpawn = Random.Range(1, shapesPrefab.Length - 2);			
			}
        }

        GameObject g;

        if(spawned == 0)
        {
            g = Instantiate(shapesPrefab[toSpawn], Vector3.zero, Quaternion.Euler(0, Random.Range(0f, 360f), 0));
        }
        else
        {
            g = Instantiate(shapesPrefab[toSpawn], spawnPos, Quaternion.Euler(0, Random.Range(0f, 360f), 0));
        }
        
        
       
        // Overrides the prefab's scale, so every shape starts at startSize regardless of its
        // asset.
        g.transform.localScale = new Vector3(startSize, 1, startSize);
        g.transform.SetParent(GameMode.instance.transform.parent);
        NewShape newShape = g.GetComponent<NewShape>();
        if(spawned == 0)
        {
            // The first shape's parts get distinct colors; later shapes may repeat them.
            newShape.Init(sizeSpeed,minSize, rotationSpeed, gameOverSize,false);
        }
        else
        {         
            newShape.Init(sizeSpeed,minSize, rotationSpeed, gameOverSize,true);
        }

        if(GameMode.instance != null && !GameMode.instance.testing)
        {
            rotationSpeed += addRotSpeedPerSpawn;
            // Spawn delay shrinks per spawn but never below minSpawnDelay.
            actualSpawnDelay = Mathf.Max(actualSpawnDelay - decreaseDelayOnSpawn, minSpawnDelay);
        }

        // Stored for GetSpawnTimer; this class does not count it down.
        spawnTimer = actualSpawnDelay;

        spawned++;

        // Raised after Init, so each shape shrinks at the previous value: after Reset the first
        // shape gets 0 and never shrinks, the next gets 0.01.
        sizeSpeed = Mathf.Clamp(sizeSpeed + sizeAddPerSpawn, 0, maxSizeSpeed);

        if(inactive)
        {
            newShape.enabled = false;
            inactiveShape = newShape;
        }
        else
        {
            activeShapes.Add(newShape);
        }


        return newShape;
    }

    public void DestroyShape(NewShape shape, bool spawnIfEmpty)
    {
        activeShapes.Remove(shape);
        Destroy(shape.gameObject);

        // When this recreates a shape, an existing reserve is activated first.
        if(activeShapes.Count == 0 && spawnIfEmpty)
        {
            SpawnShape();
        }

    }

    public void BreakSound(bool isLast)
    {
        // The last break plays one of two fixed clips at indexes 0 and 11, so breakSounds needs at
        // least 12 entries.
        if(isLast)
        {
            if(Random.Range(0, 2) == 0)
            {
                SoundManager.PlayClip(breakSounds[0]);
            }
            else
            {
                SoundManager.PlayClip(breakSounds[11]);
            }
        }
        else
        {
            SoundManager.PlayClip(breakSounds[Random.Range(0, breakSounds.Length)]);
        }
    }

    public NewShape GetShape(int index)
    {
        // Past the active list this falls back to the reserve, so GetShape(1) with one active
        // shape returns the reserve, or null if there is none.
        if(activeShapes.Count > index)
            return activeShapes[index];
        else if(inactiveShape != null)
        {
            return inactiveShape;
        }

        return null;
    }

    public int GetActiveShapesCount()
    {
        return activeShapes.Count;
    }

    public void Reset()
    {
        while(activeShapes.Count > 0)
        {
            DestroyShape(activeShapes[0], false);
        }

        // A shape held by a bomb goes too, or SpawnShape would make it live as the first shape.
        if(inactiveShape != null)
        {
            Destroy(inactiveShape.gameObject);
            inactiveShape = null;
        }

        // Rotation is reset to a fixed 0.5, not the inspector value, before the first shape
        // spawns.
        rotationSpeed = 0.5f;
        actualSpawnDelay = spawnTimer = spawnDelay;
        spawned = 0;
        sizeSpeed = 0;
        SpawnShape();
    }

    public void Bomb()
    {
        while(activeShapes.Count > 0)
        {
            DestroyShape(activeShapes[0], false);
        }

        // A shape already held stays held; SpawnShape would make it live.
        if(inactiveShape == null)
            SpawnShape(true);
    }

    /// <summary>
    /// Leaves any reserve in place.
    /// </summary>
    public void DestroyAllShapes()
    {
        while(activeShapes.Count > 0)
        {
            DestroyShape(activeShapes[0], false);
        }      
    }
}
