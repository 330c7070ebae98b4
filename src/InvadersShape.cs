/*
 * Moves one spawned shape toward the player while play is on, spins its child mesh, and ends the
 * game once the shape passes the death line. The spawning manager calls Init right after
 * instantiating it to hand over material, mesh and speed.
 */
using UnityEngine;

public class InvadersShape : MonoBehaviour {

    private Transform t;
    private Transform shapeT;

    private Vector3 startPos;

    private MeshRenderer rend;

    private float speed;

    private float deadPosZ;

    private Vector3 pivot;


    private void Awake()
    {
        t = transform;
        shapeT = t.GetChild(0);
        rend = shapeT.GetComponent<MeshRenderer>();

        pivot = new Vector3(0, 1, 0.5f);

        // Requires the running game mode to be an InvadersGameManager; the +1 puts the limit one
        // unit past the line along z.
        deadPosZ = ((InvadersGameManager)GameMode.instance).deathLine.position.z + 1;
    }

    public void Init(Material color, float speed, Mesh mesh)
    {
        startPos = t.position;
        rend.sharedMaterial = color;
        shapeT.GetComponent<MeshFilter>().sharedMesh = mesh;
        this.speed = speed;
               
    }

    private void Update()
    {
        if(GameMode.instance == null || !GameMode.instance.isPlaying)
            return;

        // The manager spawns with an identity rotation, so forward is +z and shapes travel from z
        // 37.7 toward lower z.
        t.position += t.forward * -speed * Time.deltaTime;

        if(t.position.z < deadPosZ)
        {          
            // Called on every playing frame in which the shape is past the limit.
            GameMode.instance.GameOver();
        }

        // Euler rotation per second of 45 degrees around y and 22.5 around z, from pivot (0, 1,
        // 0.5).
        shapeT.Rotate(pivot * 45 * Time.deltaTime);
    }
   
}
