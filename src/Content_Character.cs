/*
 * Runs the apparel screen. DoAction rebuilds a list of ClothViewItem rows for each category, and
 * clicks arrive through OnClothItemSelected. Every choice is previewed on the scene object named
 * PresentationCharacter before anything is saved. The default view shows three category rows with
 * negative ids that only switch lists; a category view lists a None row plus every variation
 * CharacterClothes holds for that slot. selectedClothItem and selectedClothColorId carry the
 * preview between the click, the color picker and the put_on action. Committing writes the cloth
 * and color ids to System_SimplyData, either directly or after a finished rewarded ad, then
 * returns to the default view, which reloads the saved outfit onto the preview.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Content_Character : IContent
{
	public GameObject prefab_clothItem;
	public Scrollbar scrollbar_clothView;
	public Transform clothViewContentTransf;
	public GameObject btn_back;
	public GameObject btn_wear;
	public Text txt_clothViewTitle;

	/// <summary>
	/// Row whose cloth is being previewed in the open category. It is null in the default view, and
	/// it is the row that ProcessClothChange commits.
	/// </summary>
	private ClothViewItem selectedClothItem;
	/// <summary>
	/// Color id applied to the previewed cloth, either restored from the save or picked at random,
	/// and saved alongside the cloth id on commit.
	/// </summary>
	private int selectedClothColorId = 0; 

	/// <summary>
	/// Shown only while the previewed variation reports supportColors; its choice comes back
	/// through OnCharacterColorPickerChangedColor.
	/// </summary>
	public Transform clothColorPicker;


	/// <summary>
	/// Every row currently in the list, so CleanClothView can destroy them and
	/// UpdateClothViewColors can restyle them.
	/// </summary>
	private List<ClothViewItem> clothItems = new List<ClothViewItem>();


	/// <summary>
	/// Row background for an item that is previewed but not worn. activeColor marks the item
	/// currently saved as worn, and it wins when both apply.
	/// </summary>
	private Color selectedColor = new Color(0f,149f/255f,1f);
	private Color activeColor = new Color(139f/255f, 199f/255f, 60f/255f);

	public override void OnShow()
	{
	}

	public override void OnHide()
	{
	}

	public void CleanClothView()
	{

		// Walks backwards so removing the current entry never shifts the ones still to visit.
		// Destroy only takes effect at the end of the frame, but the rows leave clothItems at
		// once.
		for(int i=clothItems.Count-1; i>=0; i--)
		{
			ClothViewItem item = clothItems[i];
			clothItems.Remove(item);
			GameObject.Destroy(item.gameObject);	
			item = null;
		}
	}

	public ClothViewItem AddClothViewItem(string name, int clothId, string cat)
	{

		GameObject go = (GameObject)Object.Instantiate(prefab_clothItem);
		// Assigning parent keeps the world transform, so the local scale is reset to one
		// afterwards to keep the row at prefab size inside the scroll content.
		go.transform.parent = clothViewContentTransf.transform;
		go.transform.localScale = Vector3.one;
		go.active = true;

		ClothViewItem item = go.GetComponent<ClothViewItem>();
		item.txt_title.text = name;
		// Titles are shown in capitals, so a name such as Shirts appears as SHIRTS.
		item.txt_title.text = item.txt_title.text.ToUpper();
		item.clothId = clothId;
		item.cat = cat;

		// Registering the row here is what lets later cleanup and highlighting reach it.
		clothItems.Add(item);
		return item;
	}

	// Use this for initialization
	void Awake ()
	{

		// Builds the three-category list and puts the saved outfit on the preview as soon as the
		// component wakes.
		DoAction("show_default");
	}

	/// <summary>
	/// Handles a click on any row. Category rows switch lists; any other row is previewed on
	/// PresentationCharacter in its category's slot and the highlights are refreshed. Nothing is
	/// saved here.
	/// </summary>
	public void OnClothItemSelected(ClothViewItem item)
	{

		//default clothes
		if(item.clothId == -7)
		{
			// Ids below -1 are category rows and return without touching the preview: -7 opens
			// shirts, -8 shoes, -9 the legs list that the Pants row leads to, and -10 the pants
			// list.
			DoAction("show_shirts");
			
			return;
		}

		if(item.clothId == -8)
		{
			DoAction("show_shoes");
			return;
		}

		if(item.clothId == -9)
		{
			DoAction("show_legs");
			return;
		}

		if(item.clothId == -10)
		{
			DoAction("show_pants");
			return;
		}

		// The picker starts hidden for every real row and is reopened only below when the
		// variation supports colors. The None row never gets a variat, so it never shows the
		// picker.
		clothColorPicker.gameObject.SetActive(false);

		GameObject charPresGO = GameObject.Find("PresentationCharacter");
		if(charPresGO != null)
		{
			CharacterClothes cclothes = charPresGO.GetComponent<CharacterClothes>();
			if(cclothes != null)
			{

				if(item.variat != null)
				if(item.variat.supportColors)
				{
					clothColorPicker.gameObject.SetActive(true);

				}

				//update the character
				if(item.cat == "shirts")
				{
					cclothes.setShirt( item.clothId );
					selectedClothItem = item;

					// If the row is the saved shirt, its saved color is restored; otherwise a
					// random color id is chosen, so each fresh preview can look different.
					if(System_SimplyData.GetInt("cloth_shirt") == selectedClothItem.clothId)
					{
						selectedClothColorId = System_SimplyData.GetInt("cloth_shirt_colorId");
						cclothes.setShirtColor(System_Main.ClothColorIdToColor(selectedClothColorId));	
					}
					else 
					{
						// Random.Range with ints excludes the upper bound, so with eight color ids
						// the result is 0 to 7, always a valid index.
						selectedClothColorId = Random.Range(0, System_Main.clothColorId.Length);
						cclothes.setShirtColor(System_Main.ClothColorIdToColor(selectedClothColorId));	
					}
				}

				if(item.cat == "shoes")
				{
					cclothes.setShoes( item.clothId );
					selectedClothItem = item;
					
					if(System_SimplyData.GetInt("cloth_shoes") == selectedClothItem.clothId)
					{
						selectedClothColorId = System_SimplyData.GetInt("cloth_shoes_colorId");
						cclothes.setShoesColor(System_Main.ClothColorIdToColor(selectedClothColorId));	
					}
					else
					{
						selectedClothColorId = Random.Range(0, System_Main.clothColorId.Length);
						cclothes.setShoesColor(System_Main.ClothColorIdToColor(selectedClothColorId)) ;	
					}
				}

				if(item.cat == "legs")
				{
					cclothes.setLegs( item.clothId );
					selectedClothItem = item;
					
					if(System_SimplyData.GetInt("cloth_legs") == selectedClothItem.clothId)
					{
						selectedClothColorId = System_SimplyData.GetInt("cloth_legs_colorId");
						cclothes.setLegsColor(System_Main.ClothColorIdToColor(selectedClothColorId));	
					}
					else
					{
						selectedClothColorId = Random.Range(0, System_Main.clothColorId.Length);
						cclothes.setLegsColor( System_Main.ClothColorIdToColor(selectedClothColorId)) ;	
					}

				}


				if(item.cat == "pants")
				{
				}

				// Restyles rows so the new preview gets the selected highlight, unless it is
				// already the worn item.
				UpdateClothViewColors();

			}

		}
	}

	/// <summary>
	/// Applies a picked color to the preview and keeps it in selectedClothColorId for a later
	/// put_on. The save is written at once only when the previewed cloth is the one already worn,
	/// so recoloring worn clothes persists without a commit while other clothes leave the saved
	/// color untouched.
	/// </summary>
	public void OnCharacterColorPickerChangedColor(int clothColorId)
	{
		selectedClothColorId = clothColorId;

		GameObject charPresGO = GameObject.Find("PresentationCharacter");
		if(charPresGO != null)
		{
			CharacterClothes cclothes = charPresGO.GetComponent<CharacterClothes>();
			// With no previewed row there is no slot to recolor, so the pick only changes
			// selectedClothColorId.
			if(cclothes != null && selectedClothItem != null)
			{
				if(selectedClothItem.cat == "shirts")
				{
					cclothes.setShirtColor(System_Main.ClothColorIdToColor(clothColorId));
					
					//if this cloth is in use update the color
					if(System_SimplyData.GetInt("cloth_shirt") == selectedClothItem.clothId)
					{
						System_SimplyData.SetInt("cloth_shirt_colorId", clothColorId);
					}
				}

				if(selectedClothItem.cat == "shoes")
				{
					cclothes.setShoesColor(System_Main.ClothColorIdToColor(clothColorId));
					
					//if this cloth is in use update the color
					if(System_SimplyData.GetInt("cloth_shoes") == selectedClothItem.clothId)
					{
						System_SimplyData.SetInt("cloth_shoes_colorId", clothColorId);
					}
				}


				if(selectedClothItem.cat == "legs")
				{
					cclothes.setLegsColor(System_Main.ClothColorIdToColor(clothColorId));
					
					if(System_SimplyData.GetInt("cloth_legs") == selectedClothItem.clothId)
					{
						System_SimplyData.SetInt("cloth_legs_colorId", clothColorId);
					}
				}

			}
			
		}
	}

	/// <summary>
	/// Restyles every row. Each is first reset to no background, a visible splitter and white text.
	/// A row matching the saved cloth id of its category then gets activeColor; otherwise the
	/// previewed row gets selectedColor. Once a row is styled, continue skips the remaining
	/// category checks. Category rows tagged def match none of the checks and stay plain.
	/// </summary>
	public void UpdateClothViewColors()
	{
		for(int i=0; i<clothItems.Count; i++)
		{
			ClothViewItem item = clothItems[i];

			//set def color
			item.bg.gameObject.SetActive(false);
			item.splitter.gameObject.SetActive(true);
			item.txt_title.color = Color.white;

			//get system cloth id
			if(item.cat == "shirts")
			{
				if(System_SimplyData.GetInt("cloth_shirt") == item.clothId)
				{
					item.bg.gameObject.SetActive(true);
					item.bg.GetComponent<RawImage>().color = activeColor;
					continue;
				}
				else
				{
					if(selectedClothItem == item)
					{
						item.bg.gameObject.SetActive(true);
						item.bg.GetComponent<RawImage>().color = selectedColor;
						continue;
					}
				}
			}

			if(item.cat == "shoes")
			{
				if(System_SimplyData.GetInt("cloth_shoes") == item.clothId)
				{
					item.bg.gameObject.SetActive(true);
					item.bg.GetComponent<RawImage>().color = activeColor;
					continue;
				}
				else
				{
					if(selectedClothItem == item)
					{
						item.bg.gameObject.SetActive(true);
						item.bg.GetComponent<RawImage>().color = selectedColor;
						continue;
					}
				}
			}


			if(item.cat == "legs")
			{
				if(System_SimplyData.GetInt("cloth_legs") == item.clothId)
				{
					item.bg.gameObject.SetActive(true);
					item.bg.GetComponent<RawImage>().color = activeColor;
					continue;
				}
				else
				{
					if(selectedClothItem == item)
					{
						item.bg.gameObject.SetActive(true);
						item.bg.GetComponent<RawImage>().color = selectedColor;
						continue;
					}
				}
			}

		}

	}

	/// <summary>
	/// Rewarded ad result for put_on: only a finished video commits the choice, a skip does nothing
	/// and a failure shows a notice.
	/// </summary>
	public void RewardAd_Callback_PutOn(ShowResult result)
	{

		switch (result)
		{
		case ShowResult.Finished:
			ProcessClothChange();
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			System_UINotification.singleton.Show("VIDEO NOT AVAILABLE RIGHT NOW, TRY AGAIN LATER!");
			break;
		}


		
	}

	/// <summary>
	/// Saves the previewed cloth id and color id under the keys of its category, announces it, and
	/// returns to the default view, which reloads the preview from those same keys. With no row
	/// selected it does nothing.
	/// </summary>
	private void ProcessClothChange()
	{
		//commit cloth choice
		if(selectedClothItem != null)
		{
			if(selectedClothItem.cat == "shirts")
			{
				System_SimplyData.SetInt("cloth_shirt", selectedClothItem.clothId );
				System_SimplyData.SetInt("cloth_shirt_colorId", selectedClothColorId );
				System_UINotification.singleton.Show("YOUR SHIRTS WERE CHANGED");
			}

			if(selectedClothItem.cat == "shoes")
			{
				System_SimplyData.SetInt("cloth_shoes", selectedClothItem.clothId );
				System_SimplyData.SetInt("cloth_shoes_colorId", selectedClothColorId );
				System_UINotification.singleton.Show("YOUR SHOES WERE CHANGED");
			}

			if(selectedClothItem.cat == "legs")
			{
				System_SimplyData.SetInt("cloth_legs", selectedClothItem.clothId );
				System_SimplyData.SetInt("cloth_legs_colorId", selectedClothColorId );
				System_UINotification.singleton.Show("YOUR PANTS WERE CHANGED");
			}

			UpdateClothViewColors();
			DoAction("show_default");
		}
	}

	public void DoAction(string name)
	{

		// Committing is free when the full_ver flag is 1 or when UI_MainMenu.bIsReleased has been
		// cleared by its store lookup; otherwise the rewarded ad decides through
		// RewardAd_Callback_PutOn.
		if(name == "put_on")
		{
			//check for full version
			if(PlayerPrefs.GetInt("full_ver") == 1 || UI_MainMenu.bIsReleased == false)
			{
				ProcessClothChange();
			}
			else
			{

				System_Main.ShowAd("rewardedVideo", RewardAd_Callback_PutOn, true);


			}
			


		}



		// Strips all three slots on the preview by passing -1, the same id the None rows use. No
		// saved value changes, so the next show_default puts the saved outfit back.
		if(name == "take_off_cloth")
		{
			GameObject charPresGO = GameObject.Find("PresentationCharacter");
			if(charPresGO != null)
			{
				CharacterClothes cclothes = charPresGO.GetComponent<CharacterClothes>();
				if(cclothes != null)
				{
					cclothes.setLegs( -1 );
					cclothes.setShirt( -1 );
					cclothes.setShoes( -1 );

					UpdateClothViewColors();
				}
			}
		}

		// Resets to the category list. It clears the selection and rows, hides the picker and the
		// wear and back buttons, and reapplies the saved clothes and colors, which discards any
		// unsaved preview.
		if(name == "show_default")
		{

			scrollbar_clothView.value = 0f;

			selectedClothItem = null;

			CleanClothView();

			clothColorPicker.gameObject.SetActive(false);

			btn_wear.SetActive(false);
			btn_back.SetActive(false);
			
			txt_clothViewTitle.text = "APPAREL";
			txt_clothViewTitle.text = txt_clothViewTitle.text.ToUpper();
			
			//put default cloth on the character
			GameObject charPresGO = GameObject.Find("PresentationCharacter");
			if(charPresGO != null)
			{
				CharacterClothes cclothes = charPresGO.GetComponent<CharacterClothes>();
				if(cclothes != null)
				{
					cclothes.setLegs( System_SimplyData.GetInt("cloth_legs") );
					cclothes.setShirt( System_SimplyData.GetInt("cloth_shirt") );
					cclothes.setShoes( System_SimplyData.GetInt("cloth_shoes") );

					cclothes.setLegsColor(System_Main.ClothColorIdToColor( System_SimplyData.GetInt("cloth_legs_colorId") ) );
					cclothes.setShirtColor(System_Main.ClothColorIdToColor( System_SimplyData.GetInt("cloth_shirt_colorId") ));
					cclothes.setShoesColor(System_Main.ClothColorIdToColor( System_SimplyData.GetInt("cloth_shoes_colorId") ));
				}
			}


			// Category rows use the def tag so highlighting ignores them; Pants carries -9 and so
			// opens the legs list.
			AddClothViewItem("Shirts", -7, "def");
			AddClothViewItem("Pants", -9, "def");
			AddClothViewItem("Shoes", -8, "def");

			UpdateClothViewColors();
		}

		if(name == "show_shirts")
		{
			CleanClothView();
			txt_clothViewTitle.text = "Shirts";
			txt_clothViewTitle.text = txt_clothViewTitle.text.ToUpper();

			// Each category list starts with a None row of id -1 and no variation, followed by one
			// row per CharacterClothes entry keyed by its varID.
			ClothViewItem item = AddClothViewItem("None", -1, "shirts");

			GameObject charPresGO = GameObject.Find("PresentationCharacter");
			if(charPresGO != null)
			{
				CharacterClothes cclothes = charPresGO.GetComponent<CharacterClothes>();
				if(cclothes != null)
				{
					for(int i=0; i<cclothes.shirts.Count; i++)
					{						
						CharacterClothVariation variat = cclothes.shirts[i];
						ClothViewItem item2 = AddClothViewItem(variat.name, variat.varID, "shirts");
						item2.variat = variat;
						UpdateClothViewColors();
					}
				}
			}


			// Wear and back are only offered inside a category list; show_default hides them
			// again.
			btn_wear.SetActive(true);
			btn_back.SetActive(true);

		}


		if(name == "show_shoes")
		{
			CleanClothView();
			txt_clothViewTitle.text = "Shoes";
			
			ClothViewItem item = AddClothViewItem("None", -1, "shoes");

			GameObject charPresGO = GameObject.Find("PresentationCharacter");
			if(charPresGO != null)
			{
				CharacterClothes cclothes = charPresGO.GetComponent<CharacterClothes>();
				if(cclothes != null)
				{
					for(int i=0; i<cclothes.shoes.Count; i++)
					{						
						CharacterClothVariation variat = cclothes.shoes[i];
						ClothViewItem item2 = AddClothViewItem(variat.name, variat.varID, "shoes");
						item2.variat = variat;
						UpdateClothViewColors();
					}
				}
			}
			
			btn_wear.SetActive(true);
			btn_back.SetActive(true);
		}


		if(name == "show_legs")
		{
			CleanClothView();
			txt_clothViewTitle.text = "Pants";
			txt_clothViewTitle.text = txt_clothViewTitle.text.ToUpper();
			
			ClothViewItem item = AddClothViewItem("None", -1, "legs");

			GameObject charPresGO = GameObject.Find("PresentationCharacter");
			if(charPresGO != null)
			{
				CharacterClothes cclothes = charPresGO.GetComponent<CharacterClothes>();
				if(cclothes != null)
				{
					for(int i=0; i<cclothes.legs.Count; i++)
					{						
						CharacterClothVariation variat = cclothes.legs[i];
						ClothViewItem item2 = AddClothViewItem(variat.name, variat.varID, "legs");
						item2.variat = variat;
						UpdateClothViewColors();
					}
				}
			}
			
			btn_wear.SetActive(true);
			btn_back.SetActive(true);

		}

		//old
		if(name == "show_pants")
		{
			CleanClothView();
			txt_clothViewTitle.text = "Pants";
			txt_clothViewTitle.text = txt_clothViewTitle.text.ToUpper();
			
			ClothViewItem item = AddClothViewItem("None", -1, "pants");

			GameObject charPresGO = GameObject.Find("PresentationCharacter");
			if(charPresGO != null)
			{
				CharacterClothes cclothes = charPresGO.GetComponent<CharacterClothes>();
				if(cclothes != null)
				{
					for(int i=0; i<cclothes.pants.Count; i++)
					{						
						CharacterClothVariation variat = cclothes.pants[i];
						ClothViewItem item2 = AddClothViewItem(variat.name, variat.varID, "pants");
						item2.variat = variat;
						UpdateClothViewColors();
					}
				}
			}
			
			btn_wear.SetActive(true);
			btn_back.SetActive(true);
		}


	}


}
