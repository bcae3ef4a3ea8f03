/*
 * Draws the 16-entry cloth colour palette as a 4×4 grid of colour cells in a 16×16 texture, and
 * shows it on this object's RawImage. While a press is active, it maps the pointer onto the same
 * grid every frame and reports the chosen palette index to content_characters. Awake and Update
 * use the same reversed index, 15 − cell, so the colour a user sees is the colour that gets
 * reported.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClothColorPicker : MonoBehaviour
{
	private static int scale = 1;
	public Texture2D tex = null;

	/// <summary>
	/// With scale 1 and count 4, size is 16 and dsize is 4, so each cell covers 4×4 pixels.
	/// </summary>
	private int size = 16 * scale;
	private int count = 4;
	private int dsize;

	private bool Allow = false;

	public Content_Character content_characters;


	public void OnTap()
	{
		Allow = true;
	}

	public void OnUntap()
	{
		Allow = false;
	}

	void Awake()
	{
		dsize = size / count;

		tex = new Texture2D(size, size);
		tex.filterMode = FilterMode.Point;
		tex.wrapMode = TextureWrapMode.Clamp;
		tex.anisoLevel = 0;
		tex.mipMapBias = 0.0f;

		for(int y = 0; y < size; ++y)
		{
			for(int x = 0; x < size; ++x)
			{
				int gridY = y / dsize;
				int gridX = x / dsize;

				int ind = gridY * count + gridX;

				// The cell index is reversed, so cell 0 at the bottom-left shows palette entry 15.
				// Pixel (5, 9) falls in cell (1, 2), which is index 9, so it shows entry 6.
				float r = System_Main.clothColorId[System_Main.clothColorNum-1 - ind].r;
				float g = System_Main.clothColorId[System_Main.clothColorNum-1 - ind].g;
				float b = System_Main.clothColorId[System_Main.clothColorNum-1 - ind].b;


				tex.SetPixel(x, y, new Color(1.5f * (r / 255f), 1.5f * (g / 255f), 1.5f * (b / 255f)));
			}
		}

		tex.Apply();

		this.gameObject.GetComponent<RawImage>().texture = tex;
	}

	public void Update()
	{
		if(!Allow)
		{
			return;
		}

		var mPos = Input.mousePosition - this.transform.position;

		mPos.x /= this.transform.lossyScale.x;
		mPos.y /= this.transform.lossyScale.y;

		float pointX = mPos.x / this.GetComponent<RectTransform>().rect.width;
		float pointY = mPos.y / this.GetComponent<RectTransform>().rect.height;


		// The offset is measured from the pivot, and the sign is flipped so that moving down gives
		// a positive y. Leaving the 0..1 range ends tracking until the next OnTap.
		pointY = -pointY;
		if(pointX < 0f || pointX > 1f)
		{
			Allow = false;
			return;
		}
		else if(pointY < 0f || pointY > 1f)
		{
			Allow = false;
			return;
		}


		// Example: pointX 0.3 and pointY 0.1 give texX 4 and texY 1. The flipped row is 14, which
		// is cell (1, 3), index 13, so palette id 2 is reported.
		int texX = (int)(tex.width*pointX);
		int texY = (int)(tex.height*pointY);

		// Texture rows start at the bottom, so the row is flipped to match the layout used in
		// Awake.
		int texRY = tex.height - 1 - texY;
		int gridY = texRY / dsize;
		int gridX = texX / dsize;

		int ind = gridY * count + gridX;

		content_characters.OnCharacterColorPickerChangedColor(System_Main.clothColorNum-1 - ind);
	}
}
