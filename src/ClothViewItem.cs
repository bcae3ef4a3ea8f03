/*
 * A component with no logic that stores one clothing entry's fields and scene references.
 */
using UnityEngine;

public class ClothViewItem : MonoBehaviour
{
	public UnityEngine.UI.Text txt_title;

	public int clothId;
	public string cat;
	public CharacterClothVariation variat;

	public Transform splitter;
	public Transform bg;
}
