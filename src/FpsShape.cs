/*
 * Moves one spawned shape. Init places it at a random x on a far line and aims it toward a point
 * nearer the center. Update first raises it at 5 units per second up to altura, then moves it
 * forward at the given speed and ends the game once it reaches z -8.
 */
using UnityEngine;

public class FpsShape : MonoBehaviour {

	Transform t;

	Renderer rend;
	Vector3 pivot;
	Transform shapeT;

	float speed;
	public float altura = 1f;

	void Awake ()
	{
		t = transform;
		shapeT = t.GetChild(0);
		rend = shapeT.GetComponent<Renderer>();
		pivot = Random.onUnitSphere;
	}

	public void Init (Material color, float speed, Mesh mesh)
	{
		t.position = new Vector3(Random.Range(-7f, 7f), -3, 7);
		// Aims at x/3 on the line z -10, so a shape starting at x 6 heads toward x 2 and the
		// shapes converge on the middle.
		t.LookAt(new Vector3(t.position.x/3f,-3,-10));
		rend.sharedMaterial = color;
		t.GetChild(0).GetComponent<MeshFilter>().sharedMesh = mesh;
		this.speed = speed;
	}

	void Update ()
	{
		if(GameMode.instance == null || !GameMode.instance.isPlaying)return;

		if(t.position.y < altura)
		{
			t.position += Vector3.up * 5 * Time.deltaTime;

			if(t.position.y > altura)
			{
				t.position = new Vector3(t.position.x, altura, t.position.z);
			}
            return;
		}

		t.position += t.forward * speed * Time.deltaTime;

		if(t.position.z <= -8)
		{
			GameMode.instance.GameOver();
		}

		// Only the child mesh tumbles, about a random axis at 45 degrees per second, so the
		// parent's forward direction stays fixed.
		shapeT.Rotate(pivot * 45 * Time.deltaTime);
	}
}
