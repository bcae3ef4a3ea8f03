/*
 * Offers the player a rewarded video in exchange for starting items and pauses the game while the
 * dialog is open. When UI_MainMenu.bIsReleased is false, or the full_ver preference is 1, the
 * items are given directly and no dialog is shown.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Dialog_DialogFreeGun : MonoBehaviour {

    public static Dialog_DialogFreeGun Singleton;

    public Dialog_DialogFreeGun()
    {
    }

    public void Awake()
    {
        Singleton = this;
    }

    public void RewardAd_Callback_FreeGun(ShowResult result)
    {
        switch(result)
        {
            case ShowResult.Finished: // rewarded
                // Invoke runs on scaled time; it still fires because timeScale is set back to 1
                // further down in this same call.
                Invoke("GiveItemsWithDelay", 0.5f);
            break;

            case ShowResult.Skipped: // no reward!
            break;

            case ShowResult.Failed: // no reward, probably no internet conc.?
                System_UINotification.singleton.Show("VIDEO NOT AVAILABLE RIGHT NOW, TRY AGAIN LATER!");
            break;
        }
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    void GiveItemsWithDelay()
    {
        PlayerCharacter.Singleton.giveStartingItems();
    }

    public void Show()
    {
        Singleton = this;

        if (!UI_MainMenu.bIsReleased)
        {
            Invoke("GiveItemsWithDelay", 0.5f);
            return;
        }

        // GetInt returns 0 for a missing key, so only an explicit 1 skips the dialog.
        if (PlayerPrefs.GetInt("full_ver") == 1)
        {
            Invoke("GiveItemsWithDelay", 0.5f);
            return;
        }
        gameObject.SetActive(true);
        Time.timeScale = 0;
    }


    public void Response_Yes()
    {
        System_Main.ShowAd("rewardedVideo", RewardAd_Callback_FreeGun, true);
    }

    /// <summary>
    /// Restores time and closes the dialog without giving any items.
    /// </summary>
    public void Response_No()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

}
