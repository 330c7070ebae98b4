/*
 * UI tap handler that forwards each tap to the current player's Shoot.
 */
using UnityEngine;

public class ShootButton : MonoBehaviour {

	public void OnTap()
    {
        Player.instance.Shoot();
    }
}
