/*
 * Character asset that adds a prefab, a sky sprite and a preview texture.
 */
using UnityEngine;
using JalreTo;

[CreateAssetMenu]
public class SkinCharacter : Character
{
    public GameObject characterPrefab;

    public Sprite skyTexture;

    public Texture previewSkinTexture;
}
