/*
 * One target shape made of colored child parts that rises into place, spins, and shrinks toward
 * the center until it reaches the game-over size. actualColors holds one material per remaining
 * part, and the player reads it through getColors, GetRandomColor, GetNextColor and GetSidesLeft
 * to pick shot colors. PartDestroyed is called per hit part and reports back to NewShapeManager
 * for scoring, sounds and removal.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewShape : MonoBehaviour {

    private List<Material> actualColors;

    private Vector3 size;
    private Vector3 pos;

    private float sizeSpeed;
    private float minSize;
    private float rotSpeed;

    private float gameOverSize;

    private bool spawned;

    public void Init(float shrinkSpeed, float min, float rotationSpeed, float gameOverSize, bool canRepeat)
    {
        actualColors = new List<Material>();

        size = transform.localScale;

        sizeSpeed = shrinkSpeed;
        minSize = min;
        rotSpeed = rotationSpeed;
        this.gameOverSize = gameOverSize;

        pos = transform.position;

        // With repeats allowed, each part draws independently from all manager colors, so one
        // color can cover several parts.
        if(canRepeat)
        {
            foreach(Renderer r in GetComponentsInChildren<Renderer>())
            {
                r.sharedMaterial = NewShapeManager.instance.colors[Random.Range(0, NewShapeManager.instance.colors.Length)];
                actualColors.Add(r.sharedMaterial);
            }
        }
        else
        {
            List<Material> colorsAux = new List<Material>(NewShapeManager.instance.colors);

            // Without repeats, the first manager color is never used and colors are drawn without
            // replacement, so there must be at least as many remaining colors as child renderers.
            colorsAux.RemoveAt(0);

            foreach(Renderer r in GetComponentsInChildren<Renderer>())
            {
                int index = Random.Range(0, colorsAux.Count);

                r.sharedMaterial = colorsAux[index];
                colorsAux.RemoveAt(index);

                actualColors.Add(r.sharedMaterial);
            }
        }

    }

    public void PartDestroyed(Material color)
    {
       

        // List.Remove drops a single occurrence, so with repeated colors the other parts of that
        // color still count.
        actualColors.Remove(color);


        // When single-block breaking is off, any hit removes the whole shape and scores 1;
        // otherwise each part scores 1 and the shape is removed with the last part.
        if(!NewShapeManager.instance.breakSingleBlock)
        {
            NewShapeManager.instance.DestroyShape(this,true);
            GameMode.instance.eventAddScore.Invoke(1);
        }
        else
        {
            GameMode.instance.eventAddScore.Invoke(1);

            if(actualColors.Count == 0)
            {
                NewShapeManager.instance.BreakSound(true);
                NewShapeManager.instance.DestroyShape(this,true);               
            }
            else
            {
                NewShapeManager.instance.BreakSound(false);
            }
        }
    }

    public Material[] getColors()
    {
        return actualColors.ToArray();
    }

    public Material GetRandomColor()
    {
        return getColors()[Random.Range(0, actualColors.Count)];
    }

    public Material GetNextColor(Material actualColor)
    {
        List<Material> mats = new List<Material>(actualColors);

        // Only one occurrence is removed: from [red, red, blue] with red held, the result is [red,
        // blue], so the same color can still come back.
        mats.Remove(actualColor);

        return mats[Random.Range(0, mats.Count)];
    }

    public int GetSidesLeft()
    {
        return actualColors.Count;
    }

    public void Update()
    {
        if(GameMode.instance == null || !GameMode.instance.isPlaying)
       		return;
		
        transform.Rotate(Vector3.up * rotSpeed * Time.deltaTime);

        // Shapes spawned at y -2 rise at 2.5 per second for about 0.8 s before shrinking starts;
        // the first shape is placed at y 0 and shrinks at once.
        if(pos.y != 0)
        {
            GoUp();
        }
        else
        {
            Shrink();
        }
    }

    private void GoUp()
    {
        pos.y += 2.5f * Time.deltaTime;

        if(pos.y > 0)
        {
            pos.y = 0f;
        }

        transform.position = pos;
    }

	private void Shrink()
	{
        if(size.x < minSize)
            return;

        // x and z shrink together; y scale is untouched.
        size.x = size.z -= Time.deltaTime * sizeSpeed;

        if(size.x < minSize)
            size.x = size.z = minSize;

        transform.localScale = size;

        // With the defaults gameOverSize 0.6 is above minSize 0.5, so the game ends before the
        // clamp is reached. Example: start size 4 at speed 0.5 takes (4 − 0.6) / 0.5 = 6.8 s.
        if(size.x <= gameOverSize)
        {
            GameMode.instance.GameOver();
            SoundManager.PlayByName("GameOver");
        }
		
	}
}
