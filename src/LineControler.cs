/*
 * Draws a shot as a two-point line that collapses toward its end point and then stops updating.
 * ShootLine is static and goes through the single instance that Start registers, so it must not be
 * called before Start has run.
 */
using UnityEngine;

public class LineControler : MonoBehaviour {

    private LineRenderer rend;
    private float alfa;

    private Vector3 backPos, finalPos;

    private static LineControler instance;

    private void Start()
    {
        instance = this;
        rend = GetComponent<LineRenderer>();
        // Stays idle until ShootLine enables it.
        enabled = false;
    }


    private void Update()
    {
        // alfa starts at 1 and drops 2.5 per second, so the line animates for about 0.4 s before
        // disabling itself.
        alfa -= Time.deltaTime * 2.5f;

        // Each frame the start point slides 15·deltaTime of the remaining way toward the hit
        // point, shrinking the line toward the target.
        backPos = Vector3.Lerp(backPos, finalPos, 15 * Time.deltaTime);

        rend.SetPosition(0, backPos);

        if(alfa <= 0)
            enabled = false;
    }

    public static void ShootLine(Vector3 initPos, Vector3 pos, Color color)
    {
        instance.rend.SetColors(color, color);
        instance.rend.SetPosition(0, initPos);
        instance.rend.SetPosition(1, pos);
        instance.alfa = 1;
        instance.backPos = initPos;
        instance.finalPos = pos;
       

        instance.enabled = true;
    }
}
