/*
 * Drives the in-game HUD panel. Between OnEnable and OnDisable it receives character and settings
 * events. It updates the weapon, ammo, health, stamina and player-count text and plays the blood
 * and directional damage flashes. It also shows the on-screen joystick set for the chosen control
 * mode. Awake registers the panel with System_HUD and sets a blank starting state, and Start opens
 * the free-gun dialog. Spectator mode and the hidables list both hide elements, so SetSpecMode is
 * reapplied whenever the hidables change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_HUD :MonoBehaviour, IListener_Character, IListener_Settings
{
    public GameObject window;
    bool specMode;
    public Transform window_spec;
    public Transform[] specmode_hidables;

    public Text txt_ammo;
    public Text weaponName;

    public Text hp;
    public Image hpFracBar;

    public Text stamina;
    public Image staminaFracBar;

    public GameObject joystickPadLeft;
    public GameObject joystickArrowsLeft;
    public GameObject joystickPadRight;

    public GameObject img_blood;
    public GameObject img_crosshair;

    public Button button_use;
    public Image img_ico_use;
    public Image img_damageIndicator;

    public Text txt_alive;

    public GameObject[] hidables;
    /// <summary>
    /// While this is true, SetSpecMode leaves specmode_hidables as they are.
    /// </summary>
    public bool areHidablesHided;

    //test
    public static float testInput1 = 0f;
    public static float testInput2 = 0f;
    public static float testInput3 = 0f;

    public Dialog_DialogFreeGun dialog_freeGun;

    public bool isVisible
    {
        get
        {
            return window.active;
        }
    }

    /// <summary>
    /// Text that does not parse sets the value to 0, since TryParse writes 0 on failure.
    /// </summary>
    public void onTestInput1(string str)
    {
        float.TryParse(str, out testInput1);
    }

    public void onTestInput2(string str)
    {
        float.TryParse(str, out testInput2);
    }

    public void onTestInput3(string str)
    {
        float.TryParse(str, out testInput3);
    }

    public void OnLocalPlayerBecameSpectator()
    {

    }

    public void OnLocalPlayerDamage(Vector3 pos, DamageSource damageSource)
    {
        FlashDamageEffect();
        // The blood flash always plays. The direction indicator shows only when the source is not
        // the default DamageSource value.
        if (damageSource != default(DamageSource))
        {
            FlashDamageIndicator(pos);
        }
    }

    public void OnPlayerDeath(string nicknameVictim, string nicknameAttacker, ItemType weapon)
    {
        // Shown in the kill notification when the item type has no info entry.
        string weaponName = "Unknown Weapon";
        ItemInfo weaponInfo = System_Items.singleton.GetItemInfo(weapon);
        if (weaponInfo!=null)
        {
            weaponName = weaponInfo.Name;
        }
        System_HUD.singleton.TriggerKillNotifcation(nicknameAttacker, nicknameVictim, weaponName);
    }

    public void OnPlayerSpawn(PlayerCharacter character)
    {

    }

    public void OnLocalPlayerFire(SlotType slot)
    {
        UpdateWeaponHUD(slot);
    }

    public void UpdatePlayerNum(int alive,int killed,int total,int specs)
    {
        txt_alive.text = alive.ToString()+"/"+total.ToString();
    }

    /// <summary>
    /// Both texts are cleared first, so any slot other than fists or the three weapon slots, or any
    /// failed lookup, leaves them blank. Ammo shows as slot count over maxClip: a count of 12 with
    /// a maxClip of 30 shows 12/30.
    /// </summary>
    public void UpdateWeaponHUD(SlotType slotType)
    {
        weaponName.text = string.Empty;
        txt_ammo.text = string.Empty;

        if (slotType == SlotType.Fists)
        {
            weaponName.text = "Fists";
            txt_ammo.text = "-";
            return;
        }

        if (slotType == SlotType.Weapon1 || slotType == SlotType.Weapon2 || slotType == SlotType.Weapon3)
        {

            InventorySlot invSlot = System_Inventory.singleton.getInventorySlotOfSlotType(slotType);
            if (invSlot == null)
            {
                return;
            }
            ItemInfo info = System_Items.singleton.GetItemInfo(invSlot.type);
            if (info == null)
            {
                return;
            }
            if (WeaponManager.Singleton!=null)
            {
                Weapon weaponDef = WeaponManager.Singleton.getWeaponDefForItemType(invSlot.type);
                if (weaponDef != null)
                {
                    weaponName.text = info.Name;
                    txt_ammo.text = invSlot.count.ToString() + "/" + weaponDef.maxClip.ToString();
                }
            }

        }
    }
    public void HideHUDHidables()
    {
        for (int i = 0; i < hidables.Length; i++)
        {
            hidables[i].SetActive(false);
        }
        areHidablesHided = true;
        // With the flag set, SetSpecMode only toggles window_spec and leaves the spec-mode items
        // untouched.
        SetSpecMode(specMode);
    }

    public void ShowHUDHidables()
    {
        for (int i = 0; i < hidables.Length; i++)
        {
            hidables[i].SetActive(true );
        }
        areHidablesHided = false;
        // Showing the hidables may reactivate items that spectator mode hides, so spectator mode
        // is reapplied.
        SetSpecMode(specMode);
    }

    public void SetUse(bool state,Sprite ico)
    {
        img_ico_use.sprite = ico;
        button_use.gameObject.SetActive(state);
    }

    public void OnLocalPlayerChangedActiveWeapon(SlotType slotType)
    {
        UpdateWeaponHUD(slotType);
    }

    public void Show()
    {
        window.SetActive(true);
        img_blood.gameObject.SetActive(true);
        // A zero-duration fade makes the overlay transparent at once while it stays active, so
        // later CrossFadeAlpha calls can flash it.
        img_blood.GetComponent<Image>().CrossFadeAlpha(0f, 0, true);
        img_damageIndicator.gameObject.SetActive(true);
        img_damageIndicator.CrossFadeAlpha(0,0,true);
        SetSpecMode(specMode);
    }

    public void Hide()
    {
        window.SetActive(false);
    }

    /// <summary>
    /// Stores the mode so that Show and the hidables methods can reapply it. window_spec follows
    /// the mode even while the hidables are hidden.
    /// </summary>
    public void SetSpecMode(bool state)
    {
        specMode = state;
        window_spec.gameObject.active = (state);
        if (!areHidablesHided)
        {
            if (state)
            {
                for (int i = 0; i < specmode_hidables.Length; i++)
                {
                    specmode_hidables[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < specmode_hidables.Length; i++)
                {
                    specmode_hidables[i].gameObject.SetActive(true);
                }
            }
        }
       
    }

    public void OnSettingsChanged(string name)
    {
        if (name == "controll_mode")
        {
            UpdateControllMode();
        }
    }

    /// <summary>
    /// Hides all three pads, then shows the set for the mode: 0 shows none, 1 the left pad, 2 the
    /// left arrows, and 3 both pads. Any other value leaves all three hidden.
    /// </summary>
    void UpdateControllMode()
    {
        int mode = System_Settings.singleton.GetControllingMode();
        joystickPadLeft.SetActive(false);
        joystickArrowsLeft.SetActive(false);
        joystickPadRight.SetActive(false);
        if (mode == 0)
        {
        }
        else if (mode == 1)
        {
            joystickPadLeft.SetActive(true);
        }
        else if (mode == 2)
        {
         
            joystickArrowsLeft.SetActive(true);
        }
        else if (mode == 3)
        {
            joystickPadLeft.SetActive(true);

            joystickPadRight.SetActive(true);
        }
    }

    /// <summary>
    /// The pads start hidden and UpdateControllMode then shows the current mode's set; Show at the
    /// end makes the panel visible.
    /// </summary>
    void Awake()
    {
        joystickPadLeft.SetActive(false);
        joystickArrowsLeft.SetActive(false);
        joystickPadRight.SetActive(false);

        System_HUD.singleton.uiHud = this;
        UpdateWeaponHUD(SlotType.Fists);
        ToggleCrosshair(false);

        UpdateHpBar(0);
        UpdateStaminaBar(0);


        SetUse(false,null);
        UpdateControllMode();
        Show();
    }

    public void ToggleCrosshair(bool state)
    {
        img_crosshair.SetActive(state);
    }

    public void FlashDamageEffect()
    {
        // Jumps to full opacity at once, then fades out over 0.25 seconds.
        img_blood.GetComponent<Image>().CrossFadeAlpha(1, 0, true);
        img_blood.GetComponent<Image>().CrossFadeAlpha(0f, 0.25f, true );
    }

    public void Start()
    {
        dialog_freeGun.Show();
    }
    /// <summary>
    /// Turns a world position into a marker placed 100 pixels from screen centre towards that
    /// position, seen from the camera's yaw. The marker is then flashed and faded out over 0.5
    /// seconds.
    /// </summary>
    public void FlashDamageIndicator(Vector3 sourcePos)
    {
        Vector3 playerPos = Camera.main.transform.position;
        Vector3 attackerPos = sourcePos;

        Vector3 delta = playerPos - attackerPos;
        delta.y = 0;

        float distance = delta.magnitude;
        Vector3 attackerDir = delta.normalized;

        Vector3 playerFwd = Camera.main.transform.forward;
        playerFwd.y = 0;
        playerFwd.Normalize();

        float dot = Vector3.Dot(playerFwd, attackerDir);

        // Yaw in degrees of the flat direction from the player to the source: 0 along +Z and 90
        // along +X.
        var angle = Mathf.Atan2(-attackerDir.x, -attackerDir.z) * Mathf.Rad2Deg;
        Quaternion t = Camera.main.transform.rotation;
        Vector3 test = t.ToEulerAngles();

        Vector3 rot = t.ToEulerAngles();
        float rotY = rot.y * Mathf.Rad2Deg;

        // Bearing of the source relative to the camera yaw, with the sign reversed. A source
        // straight ahead gives 0, and one to the right gives -90.
        float resultAngle = rotY - angle;

        float radius = Screen.width / 2;
        float len = 100.0f;        
        float cY = Screen.height / 2;

        float offsetAngle= resultAngle+180;
        // With the 90-degree shift, a source ahead gives cX 100 and cZ 0, which places the marker
        // 100 pixels above centre. A source to the right gives cX 0 and cZ 100, which places it
        // 100 pixels right of centre.
        float calcAngle = resultAngle + 90;
        float cX = Mathf.Sin((float) ((calcAngle) * Mathf.Deg2Rad))*len;
        float cZ = Mathf.Cos((float)((calcAngle) * Mathf.Deg2Rad)) * len;

        // offsetAngle + 180 equals resultAngle + 360, so the image is turned by resultAngle about
        // the screen's z axis: 0 for a source ahead, and -90 for one to the right.
        img_damageIndicator.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, offsetAngle+180);
        img_damageIndicator.GetComponent<RectTransform>().position = new Vector3(radius+cZ, cY + cX, 0);

        img_damageIndicator.CrossFadeAlpha(1, 0, true);
        img_damageIndicator.CrossFadeAlpha(0f, 0.5f, true);
    }

    void OnEnable()
    {
        // Registers for character and settings events only while the component is enabled.
        System_Characters.eventHandlers.AddHandler(this);
        System_Settings.eventHandlers.AddHandler(this);
    }

    void OnDisable()
    {
        System_Characters.eventHandlers.RemoveHandler(this);
        System_Settings.eventHandlers.RemoveHandler(this);
    }


    /// <summary>
    /// Starts at -1 so that the first call with any fraction of 0 or more always updates.
    /// </summary>
    private int prevHpVal = -1;

    public void UpdateHpBar(float newFrac)
    {
        // Truncates to a whole percent: 0.456 gives 45. Calls that fall within the same whole
        // percent leave both the bar and the text as they are.
        int curVal = (int)(newFrac * 100);

        if (curVal == prevHpVal) return;

        prevHpVal = curVal;

        hpFracBar.fillAmount = newFrac;
        string curValStr = prevHpVal.ToString();
        hp.text = curValStr + "%";
    }

    private int prevStamVal = -1;

    /// <summary>
    /// Uses the same whole-percent gating as UpdateHpBar, with its own last value.
    /// </summary>
    public void UpdateStaminaBar(float newFrac)
    {
        int curVal = (int)(newFrac * 100);

        if (curVal == prevStamVal) return;

        prevStamVal = curVal;

        staminaFracBar.fillAmount = newFrac;
        string curValStr = ((int)(newFrac * 100)).ToString();
        stamina.text = curValStr + "%";
    }
}
