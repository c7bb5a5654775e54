/*
 * Holds a character's sprite data: inspector-set equipment and eye sprites, four body and four
 * equipment renderers, and eight saved sprites.
 */
using UnityEngine;

public class CharacterBuild : MonoBehaviour
{
    public Player player;

    [SerializeField]
    private Sprite[] equipmentSprite;

    [SerializeField]
    private Sprite[] eyes;

    private SpriteRenderer[] bodyPart = new SpriteRenderer[4];
    private SpriteRenderer[] equipmentPart = new SpriteRenderer[4];

    private Sprite[] savedSprites = new Sprite[8];

    public bool isImage;
}
