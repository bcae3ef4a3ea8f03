/*
 * Sets up the game's named input actions and their keyboard, mouse and touch bindings through
 * System_InputAction, then turns the action events it receives into player, inventory, crafting,
 * pause and interaction calls. Load publishes the singleton, registers this object as an action
 * listener, creates the actions and subscribes to settings events; Unload undoes those steps. Look
 * and move bindings are rebuilt from the control mode and sensitivity settings whenever either
 * setting changes. OnUpdate locks or frees the cursor and hides or shows the HUD, depending on
 * whether isAnyGUIBlockingInput reports an open menu.
 */
using UnityEngine;

public class System_InputController : ISystem, IActionInputListener, IListener_Settings
{

	public static System_InputController singleton;

	public static SystemGroup __group = SystemGroup.Game;
    
	/// <summary>
	/// Created in SetupInputs. UpdateControllMode binds keys and touch axes to these four actions,
	/// and the Hold handler reads actionMoveY.value.
	/// </summary>
	public static InputAction actionMoveX;
	public static InputAction actionMoveY;

	public static InputAction lookX;
    public static InputAction lookY;

	/// <summary>
	/// Multipliers applied on top of the user's sensitivity setting: mouse look uses 1, touch look
	/// uses 2, and control mode 3 adds a further factor of 5.
	/// </summary>
	private float baseMouseLookSensitivity = 1f;
    private float baseScreenLookSensitivity = 2f;
	private float basePadLookSensitivity = 1f;
    
	public System_InputController()
	{

	}
   	
    /// <summary>
    /// Both settings only affect the look and move binds, so either one re-runs UpdateControllMode
    /// with fresh values.
    /// </summary>
    public void OnSettingsChanged(string name)
    {
        if (name == "controll_mode")
            UpdateControllMode();
        if(name == "sensivity")
        	UpdateControllMode();
    }

    /// <summary>
    /// Receives every registered action's event. The names compared here are the ones given to
    /// RegisterAction in SetupInputs, so renaming an action means changing both places.
    /// </summary>
    public void OnInputAction(TypeActionInput actionInputType, string actionName, float value)
    {
        if (actionInputType == TypeActionInput.OnDown)
        {
            // Checked before the GUI test so the pause key still works while a menu is open, for
            // example to toggle the pause menu off again.
            if (actionName == "PauseMenu")
            { 
                System_PauseMenu.singleton.TogglePuaseMenu();
            }


            // All other pressed actions are dropped while a menu, dialog or item window is
            // visible.
            if (!isAnyGUIBlockingInput())
            {
                // ToggleCrouch, Aim and the weapon, throw and consumable actions act once per
                // press; only Sprint and Fire also have release handling below.
                if (actionName.CompareTo("ToggleCrouch") == 0)
                {
                    PlayerCharacter.Singleton.toggleCrouch();
                }

                if (actionName.CompareTo("UseConsumable") == 0)
                {
                    System_Characters.useConsumable();
                }
                if (actionName.CompareTo("ThrowThrowable") == 0)
                {
                    PlayerCharacter.Singleton.throwWeapon();
                }

                if (actionName.CompareTo("Aim") == 0)
                {
                    PlayerCharacter.Singleton.toggleAim();
                }

                if (actionName.CompareTo("lWeapon") == 0)
                {
                    Core.DebugLog("ACTION - lWeapon");
                    System_Characters.onPrevWeaponButton();
                }
                if (actionName.CompareTo("rWeapon") == 0)
                {
                    Core.DebugLog("ACTION - rWeapon");
                    System_Characters.onNextWeaponButton();
                }

                if (actionName.CompareTo("Reload") == 0)
                {
                    Core.DebugLog("ACTION - Reload");
                    System_Characters.onReloadRequestButton();
                }



                // Starting a sprint stands the character up and cancels both aim and scope, so
                // sprint starts from a standing, unaimed state.
                if (actionName.CompareTo("Sprint") == 0)
                {
                    PlayerCharacter.Singleton.inp.bSprint = true;
                    if (PlayerCharacter.Singleton.ch.bCrouch)
                    {
                        PlayerCharacter.Singleton.ch.bCrouch = false;
                    }
                    PlayerCharacter.Singleton.inp.bAim = false;
                    PlayerCharacter.Singleton.inp.bAimScope = false;
                }

                // bAttack stays true until the matching OnUp release clears it.
                if (actionName.CompareTo("Fire") == 0)
                {
                    PlayerCharacter.Singleton.inp.bAttack = true;
                }

                if (actionName.CompareTo("Jump") == 0)
                {

                    PlayerCharacter.Singleton.onButtonJump();

                }
                if (actionName.CompareTo("Inventory") == 0)
                {
                    System_UIItems.singleton.ShowInventory();
                }
                if (actionName.CompareTo("Crafting") == 0)
                {
                    System_UIItems.singleton.ShowCrafting();
                }

                if (actionName.CompareTo("Use") == 0)
                {
                    System_Interaction.singleton.TryDoInteraction();
                }
            }
        }

        // Releases are handled without the GUI check, so a sprint or attack started before a menu
        // opened is still cleared when the key comes up.
        if (actionInputType == TypeActionInput.OnUp)
        {
            {

                if (actionName.CompareTo("Sprint") == 0)
                {
                    PlayerCharacter.Singleton.inp.bSprint = false;
                }

                if (actionName.CompareTo("Fire") == 0)
                {
                    PlayerCharacter.Singleton.inp.bAttack = false;
                }
            }
        }
        if (actionInputType == TypeActionInput.Hold)
        {
            // A sprint hold only counts while the vertical move value is zero or forward and no GUI
            // blocks input; otherwise sprint is turned off each frame.
            if (actionName.CompareTo("Sprint") == 0)
            {
                // Ignore holding sprint while moving backward
                if (actionMoveY.value < 0 || isAnyGUIBlockingInput()) PlayerCharacter.Singleton.inp.bSprint = false;
                else PlayerCharacter.Singleton.inp.bSprint = true;

            }
        }


    }

    /// <summary>
    /// The singleton is set before anything else so code reached from these calls can find it.
    /// SetupInputs reads System_Settings.singleton through UpdateControllMode, so that system has
    /// to be loaded already.
    /// </summary>
    public override void Load()
    {
        singleton = this;
        base.Load();
        System_InputAction.singleton.RegisterListener(this);

        SetupInputs();
        System_Settings.eventHandlers.AddHandler(this);
    }

    /// <summary>
    /// Reverses Load, detaching from both the input system and settings events so this object stops
    /// receiving action and settings callbacks.
    /// </summary>
    public override void Unload()
    {
        base.Unload();
        System_InputAction.singleton.UnregisterListener(this);
        singleton = null;
        System_Settings.eventHandlers.RemoveHandler(this);
    }

    public override void OnUpdate()
    {
        // Pressing V adds 500 Ammo3, and Z adds 100 Scrap and 100 Plank, enough for 25 helmet
        // recipes at 4 Scrap and 2 Plank each. Pressing 8 removes the player from a vehicle. These
        // key reads bypass the action system and the GUI check.
        if (Input.GetKeyDown(KeyCode.V))
        {
            System_Inventory.singleton.addItem(ItemType.Ammo3, 500, false, false);
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            System_Inventory.singleton.addItem(ItemType.Scrap, 100, false, false);
            System_Inventory.singleton.addItem(ItemType.Plank, 100, false, false);
        }


        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            PlayerCharacter.Singleton.ch.removeFromVehicle();
        }

        // With no menu open, the cursor is locked and hidden and the HUD hidables are shown. With
        // one open, the cursor is freed and shown and the hidables are hidden.
        if (!isAnyGUIBlockingInput())
        {

            // Cursor state is only written when it differs from the wanted state.
            if (Cursor.lockState != CursorLockMode.Locked || Cursor.visible != false)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }

            // The HUD may not be loaded, hence the null check; areHidablesHided keeps the show
            // call from repeating on every update.
            if (System_HUD.singleton != null && System_HUD.singleton.uiHud.areHidablesHided)
            {
                System_HUD.singleton.uiHud.ShowHUDHidables();
            }
        }
        else
        {

            if (Cursor.lockState != CursorLockMode.None || Cursor.visible != true)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            
            if (System_HUD.singleton != null && !System_HUD.singleton.uiHud.areHidablesHided)
            {
                System_HUD.singleton.uiHud.HideHUDHidables();
            }
        }
    }



    /// <summary>
    /// Rebinds look and move from the current settings. Off mobile, mouse axes feed look at
    /// baseMouseLookSensitivity times the sensitivity setting. Keyboard move binds are added on
    /// every platform: D gives +1 and A gives -1 on MoveX, and W gives +1 and S gives -1 on MoveY.
    /// On mobile the control mode picks the touch sources, and a mode other than 0 to 3 adds no
    /// touch binds.
    /// </summary>
    private void UpdateControllMode()
    {
        int ctrMode = System_Settings.singleton.GetControllingMode();
		float sensivity = System_Settings.singleton.GetSenivity();

        if (Core.IsMobile() == false)
        {
            System_InputAction.singleton.AddBind(lookX, "axis1", "Mouse X", InputType.UnityAxis, baseMouseLookSensitivity * sensivity);
        }
        if (Core.IsMobile() == false)
        {
            System_InputAction.singleton.AddBind(lookY, "axis1", "Mouse Y", InputType.UnityAxis, baseMouseLookSensitivity * sensivity);
        }

        System_InputAction.singleton.AddBind(actionMoveX, "left_key", "D", InputType.UnityKey, 1.0f);
        System_InputAction.singleton.AddBind(actionMoveX, "right_key", "A", InputType.UnityKey, -1.0f);

        System_InputAction.singleton.AddBind(actionMoveY, "forward_key", "W", InputType.UnityKey, 1.0f);
        System_InputAction.singleton.AddBind(actionMoveY, "backward_key", "S", InputType.UnityKey, -1.0f);

        if(Core.IsMobile())
        {
			// Mode 0 takes look from the Touch_rightScreen inputs and move from the
			// Touch_leftScreen fixed inputs. Modes 1 and 2 share Touch_fullScreen look and differ
			// only in the joystick used for movement.
			if (ctrMode == 0)
			{
			    System_InputAction.singleton.AddBind(lookX, "axis2", "Touch_rightScreen_X", InputType.CustomInput, baseScreenLookSensitivity * sensivity);
			    System_InputAction.singleton.AddBind(lookY, "axis2", "Touch_rightScreen_Y", InputType.CustomInput, baseScreenLookSensitivity * sensivity);
			    System_InputAction.singleton.AddBind(actionMoveX, "axis1", "Touch_leftScreen_X_fixed", InputType.CustomInput, 1.0f);
			    System_InputAction.singleton.AddBind(actionMoveY, "axis1", "Touch_leftScreen_Y_fixed", InputType.CustomInput, 1.0f);
			}
			else if (ctrMode == 1)
			{
				System_InputAction.singleton.AddBind(lookX, "axis2", "Touch_fullScreen_X", InputType.CustomInput, baseScreenLookSensitivity * sensivity);
                System_InputAction.singleton.AddBind(lookY, "axis2", "Touch_fullScreen_Y", InputType.CustomInput, baseScreenLookSensitivity * sensivity);
                System_InputAction.singleton.AddBind(actionMoveX, "axis1", "Touch_joystick1_X", InputType.CustomInput, 1.0f);
                System_InputAction.singleton.AddBind(actionMoveY, "axis1", "Touch_joystick1_Y", InputType.CustomInput, 1.0f);
			}
			else if (ctrMode == 2)
			{
				System_InputAction.singleton.AddBind(lookX, "axis2", "Touch_fullScreen_X", InputType.CustomInput, baseScreenLookSensitivity * sensivity);
                System_InputAction.singleton.AddBind(lookY, "axis2", "Touch_fullScreen_Y", InputType.CustomInput, baseScreenLookSensitivity * sensivity);
                System_InputAction.singleton.AddBind(actionMoveX, "axis1", "Touch_joystick2_X", InputType.CustomInput, 1.0f);
                System_InputAction.singleton.AddBind(actionMoveY, "axis1", "Touch_joystick2_Y", InputType.CustomInput, 1.0f);
			}
			else if (ctrMode == 3)
			{
				// Mode 3 reads look from Touch_joystick3 and multiplies its scale by another 5.
				// With sensitivity 0.5 the bind scale is 2 × 0.5 × 5 = 5, against 1 for modes 1
				// and 2.
				System_InputAction.singleton.AddBind(lookX, "axis2", "Touch_joystick3_X", InputType.CustomInput, baseScreenLookSensitivity * sensivity * 5);
                System_InputAction.singleton.AddBind(lookY, "axis2", "Touch_joystick3_Y", InputType.CustomInput, baseScreenLookSensitivity * sensivity * 5);
                System_InputAction.singleton.AddBind(actionMoveX, "axis1", "Touch_joystick1_X", InputType.CustomInput, 1.0f);
                System_InputAction.singleton.AddBind(actionMoveY, "axis1", "Touch_joystick1_Y", InputType.CustomInput, 1.0f);
			}
		}
    }



    /// <summary>
    /// Creates every gameplay action and gives each one a keyboard bind and a touch-button bind.
    /// The names registered here are the ones OnInputAction compares against.
    /// </summary>
    private void SetupInputs()
    {
        // The look and move actions must exist before UpdateControllMode runs, because it binds to
        // these static fields.
        lookX = System_InputAction.singleton.RegisterAction("LookX");
        lookY = System_InputAction.singleton.RegisterAction("LookY");
        actionMoveX = System_InputAction.singleton.RegisterAction("MoveX");
        actionMoveY = System_InputAction.singleton.RegisterAction("MoveY");

        UpdateControllMode();

        //Shoot
        InputAction actionFire = System_InputAction.singleton.RegisterAction("Fire");
        // Mouse buttons drive Fire and Aim only off mobile, while the touch-button binds are added
        // on every platform.
        if (Core.IsMobile() == false)
        {
            System_InputAction.singleton.AddBind(actionFire, "key", "Mouse0", InputType.UnityKey, 1f);
        }
        System_InputAction.singleton.AddBind(actionFire, "touch_button", "Touch_buttonShoot", InputType.CustomInput, 1f);  
        //Aim
        InputAction actionAim = System_InputAction.singleton.RegisterAction("Aim");
        if (Core.IsMobile() == false)
        {
            System_InputAction.singleton.AddBind(actionAim, "key", "Mouse1", InputType.UnityKey, 1f);
        }
        System_InputAction.singleton.AddBind(actionAim, "touch_button", "Touch_buttonToggleAim", InputType.CustomInput, 1f);
        //Reload
        InputAction actionReload = System_InputAction.singleton.RegisterAction("Reload");
        System_InputAction.singleton.AddBind(actionReload, "key", "R", InputType.UnityKey, 1f);

        System_InputAction.singleton.AddBind(actionReload, "touch_button", "Touch_buttonReload", InputType.CustomInput, 1f);
        //Crouch
        InputAction actionCrouch = System_InputAction.singleton.RegisterAction("ToggleCrouch");
        System_InputAction.singleton.AddBind(actionCrouch, "key", "C", InputType.UnityKey, 1f);

        System_InputAction.singleton.AddBind(actionCrouch, "touch_button", "Touch_buttonToggleCrouch", InputType.CustomInput, 1f);
        //Jump
        InputAction actionJump = System_InputAction.singleton.RegisterAction("Jump");
        System_InputAction.singleton.AddBind(actionJump, "key", "Space", InputType.UnityKey, 1f);
        System_InputAction.singleton.AddBind(actionJump, "touch_button", "Touch_buttonJump", InputType.CustomInput, 1f);
        //Sprint
        InputAction actionSprint = System_InputAction.singleton.RegisterAction("Sprint");
        System_InputAction.singleton.AddBind(actionSprint, "key", "LeftShift", InputType.UnityKey, 1f);
        System_InputAction.singleton.AddBind(actionSprint, "touch_button", "Touch_buttonSprint", InputType.CustomInput, 1f);
        //Inventory
        InputAction actionInventory = System_InputAction.singleton.RegisterAction("Inventory");
        System_InputAction.singleton.AddBind(actionInventory, "key", "I", InputType.UnityKey, 1f);

        System_InputAction.singleton.AddBind(actionInventory, "touch_button", "Touch_buttonInventory", InputType.CustomInput, 1f);
        //Crafting
        InputAction actionCrafting = System_InputAction.singleton.RegisterAction("Crafting");
        System_InputAction.singleton.AddBind(actionCrafting, "key", "N", InputType.UnityKey, 1f);

        System_InputAction.singleton.AddBind(actionCrafting, "touch_button", "Touch_buttonCrafting", InputType.CustomInput, 1f);
        //Pause
        InputAction actionPause = System_InputAction.singleton.RegisterAction("PauseMenu");
        System_InputAction.singleton.AddBind(actionPause, "key", "Escape", InputType.UnityKey, 1f);
        System_InputAction.singleton.AddBind(actionPause, "touch_button", "Touch_buttonPauseMenu", InputType.CustomInput, 1f);


        InputAction actionlWeapon = System_InputAction.singleton.RegisterAction("lWeapon");
        System_InputAction.singleton.AddBind(actionlWeapon, "key", "Q", InputType.UnityKey, 1f);
        System_InputAction.singleton.AddBind(actionlWeapon, "touch_button", "Touch_buttonLeftWeapon", InputType.CustomInput, 1f);
        InputAction actionrWeapon = System_InputAction.singleton.RegisterAction("rWeapon");
        System_InputAction.singleton.AddBind(actionrWeapon, "key", "E", InputType.UnityKey, 1f);
        System_InputAction.singleton.AddBind(actionrWeapon, "touch_button", "Touch_buttonRightWeapon", InputType.CustomInput, 1f);

        //Throw
        InputAction actionThrow = System_InputAction.singleton.RegisterAction("ThrowThrowable");
        System_InputAction.singleton.AddBind(actionThrow, "key", "G", InputType.UnityKey, 1f);
        System_InputAction.singleton.AddBind(actionThrow, "touch_button", "Touch_buttonThrow", InputType.CustomInput, 1f);

        //Heal
        InputAction actionHeal = System_InputAction.singleton.RegisterAction("UseConsumable");
        System_InputAction.singleton.AddBind(actionHeal, "key", "F", InputType.UnityKey, 1f);
        System_InputAction.singleton.AddBind(actionHeal, "touch_button", "Touch_buttonUseConsumable", InputType.CustomInput, 1f);
        // Use is bound to Tab and reaches System_Interaction.TryDoInteraction through
        // OnInputAction.
        InputAction actionUse = System_InputAction.singleton.RegisterAction("Use");
        System_InputAction.singleton.AddBind(actionUse, "key", "Tab", InputType.UnityKey, 1f);
        System_InputAction.singleton.AddBind(actionUse, "touch_button", "Touch_buttonUse", InputType.CustomInput, 1f);
    }
	/// <summary>
	/// True when any menu or dialog that should take the cursor is visible. The item windows are
	/// checked only while System_UIItems is loaded; the later checks read each singleton directly.
	/// </summary>
	internal bool isAnyGUIBlockingInput()
	{
		if(System_UIItems.singleton != null && System_UIItems.singleton.ui_inventory.isVisible)
			return true;
		if(System_UIItems.singleton != null && System_UIItems.singleton.ui_crafting.isVisible)
			return true;
		if(System_UIItems.singleton != null && System_UIItems.singleton.ui_trade.isVisible)
			return true;
		// The pause, settings and summary singletons are read without a null check, so those
		// systems must be loaded whenever this runs.
		if(System_PauseMenu.singleton.ui_pauseMenu.isVisible)
			return true;
		if(System_Settings.singleton.ui_settings.isVisible)
			return true;
		if(System_GameSummary.singleton.ui_playerSummary.isVisible)
			return true;
		if(System_GameSummary.singleton.ui_gameSummary.isVisible)
			return true;
		// The free-gun dialog counts as blocking whenever its GameObject is active.
		if(Dialog_DialogFreeGun.Singleton != null && Dialog_DialogFreeGun.Singleton.gameObject.active)
			return true;
		return false;
	}
}
