/*
 * Ripples a mesh like water by moving each vertex's z back and forth between 0 and a length drawn
 * for that vertex in Start from range. Every vertex uses the same clock, but their lengths differ,
 * so neighbouring vertices stay out of step.
 */
using UnityEngine;

public class FacetedWater : MonoBehaviour {

	public Vector2 range = new Vector2 (0.1f, 1f);
	public float speed = 1f;
	
	private float[] randomTimes;

	Mesh mesh;

	// Use this for initialization
	void Start () {
		this.mesh = this.GetComponent<MeshFilter>().mesh;
		this.randomTimes = new float[this.mesh.vertices.Length];
		
		for (int i = 0; i < this.mesh.vertices.Length; i++) {
			this.randomTimes[i] = UnityEngine.Random.Range(range.x,range.y);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		this.mesh = this.GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = this.mesh.vertices;
		int i = 0;
		
		while (i < vertices.Length) {
			// PingPong climbs from 0 to randomTimes[i] and back; with speed 1 and a length of 0.5,
			// one full cycle takes one second.
			vertices[i].z = Mathf.PingPong(Time.time * speed, this.randomTimes[i]);
			i++;
		}
		
		this.mesh.vertices = vertices;
	}
}
