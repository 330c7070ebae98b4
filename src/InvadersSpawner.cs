/*
 * Declares two data structs: a score range with bounds on how many to spawn, and a material paired
 * with a transform.
 */
using UnityEngine;

[System.Serializable]
public struct InvaderThreshold{
    public int start;
    public int end;
    public int minToSpawn;
    public int maxToSpawn;
}

public struct InvadersActiveColor
{
    public Material color;
    public Transform transform;
}
