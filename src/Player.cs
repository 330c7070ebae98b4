/*
 * Base player type with empty overridable actions and a static instance that subclasses set.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public static Player instance;

    public virtual void Shoot()
    {

    }

    public virtual void Reset(bool resetPos)
    {

    }

    public virtual void DestroyPart(Transform part)
    {

    }
}
