/*
 * Moves the camera's projection matrix element by element from its current value to a target, one
 * step per frame in a coroutine over scaled game time, and flips the orthographic flag only once
 * the target is set.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the camera and moves its projection to a target matrix over a number of seconds.
/// </summary>
public class MatrixBlender : MonoBehaviour {

    Camera cam;
    public float near = 0.3f, far = 1000f;

    void Awake()
    {
        cam = GetComponent<Camera>();
    }

    public void BlendOrtho(float size, float duration)
    {
        // A 1920x1080 screen with size 5 gives half-extents of about 8.89 by 5.
        float aspect = (float)Screen.width / Screen.height;
        cam.orthographicSize = size;
        BlendToMatrix(Matrix4x4.Ortho(-size * aspect, size * aspect, -size, size, near, far), duration, true);
    }

    public void BlendToMatrix(Matrix4x4 target, float duration, bool orthographic)
    {
        StartCoroutine(Blend(cam.projectionMatrix, target, duration, orthographic));
    }

    IEnumerator Blend(Matrix4x4 from, Matrix4x4 to, float duration, bool orthographic)
    {
        float start = Time.time;
        while (Time.time - start < duration)
        {
            cam.projectionMatrix = Lerp(from, to, (Time.time - start) / duration);
            yield return null;
        }
        // A duration of 0 skips the loop and lands here at once.
        cam.projectionMatrix = to;
        cam.orthographic = orthographic;
    }

    static Matrix4x4 Lerp(Matrix4x4 from, Matrix4x4 to, float t)
    {
        Matrix4x4 m = new Matrix4x4();
        for (int i = 0; i < 16; i++)
            m[i] = from[i] + (to[i] - from[i]) * t;
        return m;
    }
}
