/*
 * An engine-group system with static helpers for the cloth colour palette, read from a
 * streaming-assets text file. Other helpers pack torso and legs colour ids into one byte, pace
 * video ads, and keep a full-version flag in PlayerPrefs. Load sets a default player name, starts
 * ads if needed, lifts the frame-rate cap and loads the palette.
 */
using System.IO;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class System_Main : ISystem
{
	public static System_Main Singleton;

	/// <summary>
	/// Sixteen colours fit in 4 bits, which the byte packing below depends on.
	/// </summary>
	public static int clothColorNum = 16;
    public static FastColor[] clothColorId = new FastColor[clothColorNum];
	static char[] space = new char[]{' '};

	public static float AdInterval = 120f;
	public static float LastAdTime;



	static string GetClothColorIdPath()
	{
		return Application.streamingAssetsPath + "/ClothColors.txt";
	}



	/// <summary>
	/// The shirt id goes in the low 4 bits and the legs id in the high 4 bits. Example: shirt 3 and
	/// legs 5 give 3 | 80 = 83, and the getters below decode 83 back to 3 and 5. Ids above 15 would
	/// overlap.
	/// </summary>
	public static byte GetTorsoAndLegsClothIdByte()
	{
		byte legsColorId = (byte)System_SimplyData.GetInt("cloth_legs_colorId");
		byte shirtColorId = (byte)System_SimplyData.GetInt("cloth_shirt_colorId");

		byte textureClothIdByte = (byte)(shirtColorId | (legsColorId << 4));

		return textureClothIdByte;
	}

	public static int GetTorsoClothColorIdFromTorsoAndLegsClothIdByte(byte torsoAndLegsClothIdByte)
	{
		int torsoId = torsoAndLegsClothIdByte & (0xF);

		return torsoId;
	}

	public static int GetLegsClothColorIdFromTorsoAndLegsClothIdByte(byte torsoAndLegsClothIdByte)
	{
		int legsId = (torsoAndLegsClothIdByte >> 4)  & (0xF);

		return legsId;
	}

	/// <summary>
	/// Channels are compared after scaling by 255 and truncating to a byte. If nothing matches, the
	/// result is 0, which cannot be told apart from id 0.
	/// </summary>
	public static int ColorToClothColorId(Color fromCol)
	{
		int toId = 0;

        for (int i = 0; i < System_Main.clothColorId.Length; i++)
        {
			var col = System_Main.clothColorId[i];
            if(col.r == (byte)(fromCol.r * 255f) && col.g == (byte)(fromCol.g * 255f) && col.b == (byte)(fromCol.b * 255f))
            {
                toId = i;
                break;
            }
        }

		return toId;
	}

	/// <summary>
	/// Out-of-range ids are clamped: 20 becomes 15 and -1 becomes 0.
	/// </summary>
	public static Color ClothColorIdToColor(int clothColId)
	{
		int colId = 0;

		if(clothColId >= clothColorId.Length)
		{
			colId = clothColorId.Length-1;
		}
		else if(clothColId < 0)
		{
			colId = 0;
		}
		else
		{
			colId = clothColId;
		}

        return new Color(clothColorId[colId].r / 255f, clothColorId[colId].g / 255f, clothColorId[colId].b / 255f);
	}


	/// <summary>
	/// Each line is expected as "id r g b", separated by single spaces. Lines with fewer than four
	/// fields are skipped, and the (byte) casts keep the low 8 bits. A parse error or an
	/// out-of-range id ends the whole load in the catch block, and lines applied before it are
	/// kept.
	/// </summary>
	public static void LoadClothColors()
	{
		try
		{
			string fileName = GetClothColorIdPath();
			string fileContents;

			if(Application.platform == RuntimePlatform.WebGLPlayer)
			{
				var www = new WWW(fileName);
				while(!www.isDone)
				{
				}
				fileContents = www.text;
			}
			else
			{
				fileContents = File.ReadAllText(fileName);
			}

			string[] lines = fileContents.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			for(int i = 0; i < lines.Length; i++)
			{
				string[] values = lines[i].Split(space, System.StringSplitOptions.None);

				if(values.Length < 4)
				{
					continue;
				}

					int id = int.Parse(values[0]);
					int r = int.Parse(values[1]);
					int g = int.Parse(values[2]);
					int b = int.Parse(values[3]);

				System_Main.clothColorId[id].r = (byte)r;
				System_Main.clothColorId[id].g = (byte)g;
				System_Main.clothColorId[id].b = (byte)b;
			}
		}
		catch(System.Exception)
		{
			Core.DebugLog("LoadClothColors: exception caught");
		}
	}

	public static bool IsFullVer()
	{
		return PlayerPrefs.GetInt("full_ver") == 1 ? true : false;
	}
	/// <summary>
	/// When the build is not released, the interval is permanently raised to 300 seconds. The full
	/// version never shows ads, and a LastAdTime of 0 allows the first ad at once.
	/// </summary>
	public static bool CanShowNormalAd()
	{

        if (!UI_MainMenu.bIsReleased)
        {
            AdInterval = 300f;
        }

		if(IsFullVer())
		{
			return false;
		}

		if(Time.realtimeSinceStartup - System_Main.LastAdTime >= AdInterval || System_Main.LastAdTime == 0f)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only the "video" zone is rate-limited and stamps LastAdTime. An empty zone is passed to
	/// Advertisement.Show as null.
	/// </summary>
	public static void ShowAd(string zone, System.Action<ShowResult> callback, bool pauseGameDuringAd = true)
	{

		if(zone == "video")
		{
			if(!CanShowNormalAd())
			{
				return;
			}

			LastAdTime = Time.realtimeSinceStartup;
		}

		if (string.IsNullOrEmpty(zone))
			zone = null;

		var options = new ShowOptions
		{
			resultCallback = callback
		};

		Advertisement.Show(zone, options);
	}


	public static void UnlockFullVer()
	{
		PlayerPrefs.SetInt("full_ver", 1);
	}



	public static SystemGroup __group = SystemGroup.Engine;

	public override void Load()
	{
		#region Defaults
		string plrname = System_SimplyData.GetString("playername");

		if(plrname == string.Empty)
		{
			System_SimplyData.SetString("playername", "Unknown Player");
		}
        #endregion

        if (Advertisement.isInitialized == false)
        {
			var mEnableTestMode = false;
             Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", mEnableTestMode);
        }

        // A value of -1 asks Unity for the platform's default frame rate.
        Application.targetFrameRate = -1;


		Singleton = this;
		LoadClothColors();
	}

	public override void Unload()
	{
		Singleton = null;
	}

	public static bool IsSinglePlayer()
	{
		if(NetGame.state == NetGameState.Disconnected)
		{
			return true;
		}
		return false;
	}
}
