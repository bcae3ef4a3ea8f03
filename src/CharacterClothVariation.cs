using UnityEngine;

/// <summary>
/// One piece of clothing on the character: its object holds the piece's renderers and is active
/// only while the piece is worn. The object's name is the name shown in the apparel list.
/// </summary>
public class CharacterClothVariation : MonoBehaviour
{
	public int varID;
	public bool supportColors;
}
