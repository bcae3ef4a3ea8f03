/*
 * Shows one clothing variation per body part, chosen by varID, and tints it. Each setter stores
 * its id or colour and then calls wear. wear activates only the variations whose varID matches and
 * recolours the match if it supports colours, so ids and colours can be set in either order. The
 * random pickers return a varID, not a list position, or -1 when nothing qualifies; wear then
 * hides every variation unless one has varID -1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The clothes of a character: one variation of each list is worn (id -1 = none) and coloured.
/// </summary>
public class CharacterClothes : MonoBehaviour
{
	public List<CharacterClothVariation> shirts = new List<CharacterClothVariation>();
	public List<CharacterClothVariation> shoes = new List<CharacterClothVariation>();
	public List<CharacterClothVariation> legs = new List<CharacterClothVariation>();
	public List<CharacterClothVariation> pants = new List<CharacterClothVariation>();

	private int shirtId = -1;
	private int shoesId = -1;
	private int legsId = -1;

	private Color shirtColor = Color.white;
	private Color shoesColor = Color.white;
	private Color legsColor = Color.white;

	private static void wear(List<CharacterClothVariation> list, int id, Color col)
	{
		for(int i=0; i<list.Count; i++)
		{
			// Every entry is switched, so the previously worn variation is turned off in the same
			// pass.
			list[i].gameObject.SetActive(list[i].varID == id);
			if(list[i].varID != id || !list[i].supportColors)
			{
				continue;
			}

			// The true flag also returns renderers on inactive children, so those get tinted as
			// well.
			Renderer[] renderers = list[i].GetComponentsInChildren<Renderer>(true);
			for(int n=0; n<renderers.Length; n++)
			{
				// Renderer.material gives this renderer its own material copy, so the tint does
				// not reach other objects that share the material.
				renderers[n].material.color = col;
			}
		}
	}

	private static CharacterClothVariation find(List<CharacterClothVariation> list, int id)
	{
		for(int i=0; i<list.Count; i++)
		{
			if(list[i].varID == id)
			{
				return list[i];
			}
		}
		return null;
	}

	private static int getRandomIndex(List<CharacterClothVariation> list, bool bOnlySupportingColors)
	{
		List<int> ids = new List<int>();
		for(int i=0; i<list.Count; i++)
		{
			if(!bOnlySupportingColors || list[i].supportColors)
			{
				ids.Add(list[i].varID);
			}
		}

		if(ids.Count == 0)
		{
			return -1;
		}
		// Random.Range with ints excludes the maximum; with three candidate ids it returns one of
		// ids[0] to ids[2].
		return ids[Random.Range(0, ids.Count)];
	}

	public void setShirt(int id)
	{
		shirtId = id;
		wear(shirts, shirtId, shirtColor);
	}

	public void setShoes(int id)
	{
		shoesId = id;
		wear(shoes, shoesId, shoesColor);
	}

	public void setLegs(int id)
	{
		legsId = id;
		wear(legs, legsId, legsColor);
	}

	public void setShirtColor(Color col)
	{
		shirtColor = col;
		wear(shirts, shirtId, shirtColor);
	}

	public void setShoesColor(Color col)
	{
		shoesColor = col;
		wear(shoes, shoesId, shoesColor);
	}

	public void setLegsColor(Color col)
	{
		legsColor = col;
		wear(legs, legsId, legsColor);
	}

	public int getRandomShirtIndex()
	{
		return getRandomIndex(shirts, false);
	}

	public int getRandomShoesIndex()
	{
		return getRandomIndex(shoes, false);
	}

	public int getRandomLegsIndex()
	{
		return getRandomIndex(legs, false);
	}

	/// <summary>
	/// Keeps the worn shirt if it takes colours, otherwise puts on one that does.
	/// </summary>
	public void setShirtSupportingColors()
	{
		CharacterClothVariation worn = find(shirts, shirtId);
		// worn is null when the current id is -1 or matches no variation, and a new colourable
		// shirt is picked then too.
		if(worn == null || !worn.supportColors)
		{
			setShirt(getRandomIndex(shirts, true));
		}
	}

	public void setLegsSupportingColors()
	{
		CharacterClothVariation worn = find(legs, legsId);
		if(worn == null || !worn.supportColors)
		{
			setLegs(getRandomIndex(legs, true));
		}
	}
}
