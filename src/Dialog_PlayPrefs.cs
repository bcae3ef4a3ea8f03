/*
 * Lets the player choose an opponent count and a game mode, stores them in static Scene_Play
 * fields, and loads the Play scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Dialog_PlayPrefs : MonoBehaviour {

    public Slider sliderOpponents;
    public Dropdown dropdownGamemode;
    public Text txt_opponents;

    int minOpponents = 1;
    int maxOpponents = 32;

    public void Show()
    {
        gameObject.SetActive(true);
        sliderOpponents.value = 0.5f;

        UpdateOpponents(sliderOpponents.value);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateOpponents(float frac)
    {
        // Maps the slider fraction onto 1..32 and truncates the result: 0.5 gives 1 + 0.5 * 31 =
        // 16.5, shown as 16, and 1 gives 32.
        txt_opponents.text = ((int)((float)minOpponents + frac * (float)(maxOpponents - minOpponents))).ToString();
    }

    public void Play()
    {
        // Uses the same formula as UpdateOpponents, so the stored count matches the displayed one.
        Scene_Play.prefs_singleplayer_num_opponents = (int)((float)minOpponents + sliderOpponents.value * (maxOpponents - minOpponents));
        Scene_Play.prefs_singleplayer_gamemode_id = dropdownGamemode.value;

        System_LoadScreen.singleton.ShowLoadScreen();
        Scene_Play.requestedMapName = "FirstIsland";
        SceneManager.LoadScene("Play");
    }

}
