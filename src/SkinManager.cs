/*
 * Swaps the visible character. SetSkin does nothing for the character already shown; otherwise it
 * destroys the previous instance, spawns the new SkinCharacter's prefab at the origin under this
 * object's parent, and sets its sky sprite.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour {

	public static SkinManager instance;

    public SpriteRenderer spriteRenderer;
    GameObject actualSkin;

    JalreTo.Character actualChar;
 
    private void Awake()
    {
        instance = this;
    }

    public void SetSkin(JalreTo.Character character)
    {
        if (actualChar != character)
        {
            actualChar = character;
            Destroy(actualSkin);
            actualSkin = Instantiate(((SkinCharacter)character).characterPrefab, Vector3.zero, Quaternion.identity);

            actualSkin.transform.SetParent(transform.parent);
            spriteRenderer.sprite = ((SkinCharacter)actualChar).skyTexture;
        }
    }

}
