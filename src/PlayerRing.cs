/*
 * Controls the player's ring, which turns a quarter turn on each tap and loses parts when hit by a
 * shot of the wrong color. Two lists split the parts into shown and hidden: DestroyPart moves one
 * part to the hidden list and Reset brings them all back. rotationCounter holds the current
 * quarter, and ShootersController reads it to aim its arrow.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerRing : Player {

    public GameObject[] parts;

    public bool clockwise = true;

    List<GameObject> enabledParts;
    List<GameObject> disabledParts;

    public int rotationCounter;

    public float rotationTime = 0.0875f;

    Animator myAnimator;

    void Awake () {

        instance = this;
        myAnimator = GetComponent<Animator>();
        // Every part starts enabled; the list is a copy, so moving parts between the lists leaves
        // the parts array unchanged.
        enabledParts = new List<GameObject>(parts);
        disabledParts = new List<GameObject>();
    }

    void AddToEnabled(GameObject part)
    {
        disabledParts.Remove(part);
        enabledParts.Add(part);
        part.SetActive(true);
    }

    void AddToDisabled(GameObject part)
    {
        part.SetActive(false);
        enabledParts.Remove(part);
        disabledParts.Add(part);
    }

    public override void Shoot()
    {
        if (GameMode.instance == null || !GameMode.instance.isPlaying)
            return;

        // The first tap of a round starts the shooter and hides the tutorial step.
        if (!ShootersController.instance.active)
        {
            ShootersController.instance.active = true;
            RingGameTutorial.instance.ShowStep(-1);
        }

        // Stopping the running tween named Rotation lets a quick second tap start its turn from
        // the current angle instead of competing with the first.
        iTween.StopByName("Rotation");

        SoundManager.PlayByName("Woosh");

        if (clockwise)
            rotationCounter = (rotationCounter + 1) % 4;
        else
            rotationCounter = (rotationCounter - 1) % 4;

        // Turning clockwise from counter 3, the modulo wraps to 0, so the target is 0 degrees.
        float toAngle = 90 * rotationCounter;

        iTween.RotateTo(gameObject, iTween.Hash
            (
             "name", "Rotation",
            "y", toAngle,
            "time", rotationTime
            )
        );
    }

    public override void DestroyPart(Transform part)
    {
        AddToDisabled(part.gameObject);
    }

    public override void Reset(bool resetPos)
    {
        // Restores every hidden part; the shown list is extended directly and the hidden list is
        // emptied afterward, because it cannot be changed while the loop runs over it.
        foreach (var part in disabledParts)
        {
            enabledParts.Add(part);
            part.SetActive(true);
        }

        disabledParts.Clear();

        if (resetPos)
        {
            rotationCounter = 0;

            iTween.RotateTo(gameObject, iTween.Hash
            (
             "name", "Rotation",
            "y", 0,
            "time", rotationTime
            )
        );
        }

        // With the tutorial showing, the shooter waits for the player's first tap, which sets it
        // active in Shoot.
        if (!RingGameTutorial.instance.showTutorial)
        {
            ShootersController.instance.active = true;
        }

        else
        {
            ShootersController.instance.active = false;
        }
     }
}
