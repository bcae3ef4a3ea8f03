/*
 * Turns raw inputs into named actions. Each InputAction owns InputBinds that point at a Unity key,
 * a Unity axis or a slot in the static customInputs table. OnUpdate polls every bind of each
 * active action, averages the held ones and raises OnDown, Hold and OnUp to registered listeners.
 * Binds persist as semicolon-separated lines in InputActions.txt under the persistent data path.
 * AddBind first looks a bind up in that file, or else builds it from its defaults and rewrites the
 * file. Load must run first, since it sets the singleton and the path and creates the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class InputBind
{
    public string bindName;// name of bind
    public string defaultInputName;
	public InputType defaultInputType;
	
    private string inputName; // Name of input: Mouse0 or Button_X or Jump
    /// <summary>
    /// Numeric form of the input name, cached by SetInput. It holds a KeyCode value for UnityKey
    /// and a CustomInputCode index for the custom types; it is left unchanged for UnityAxis, which
    /// is read by name.
    /// </summary>
    public int fastInputCode;
    private InputType inputType;
    public float multipler = 1.0f;// Multipler for current value of input [multipler * value]
    public float value; // Current value of input
	
	/// <summary>
	/// Checks that the name parses as the enum its type needs: KeyCode for UnityKey, and
	/// CustomInputCode for every type other than UnityKey and UnityAxis. Axis names are accepted
	/// without a check. For example, (UnityKey, "Space") passes, while (UnityKey, "Foo") logs and
	/// returns false.
	/// </summary>
	public static bool IsInputOk(InputType newInputType, string newInputName) 
	{
        if (newInputType == InputType.UnityKey)
        {
            try
            {
                KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), newInputName);
            }
            catch (Exception ex)
            {
                Core.DebugLog("IsInputOk: Incorrect for: " + newInputName);
                return false;
            }
        }
        else if (newInputType == InputType.UnityAxis)
        {
        }
        else
        {
            try
            {
                CustomInputCode code = (CustomInputCode)Enum.Parse(typeof(CustomInputCode), newInputName);
            }
            catch (Exception ex)
            {
                Core.DebugLog("IsInputOk: Incorrect for: " + newInputName);
                return false;
            }
        }
        return true;
	}

    /// <summary>
    /// Validates first, so an invalid name leaves the previous input untouched. It then stores the
    /// type and name and caches fastInputCode. With save set, it rewrites the whole bindings file
    /// through the singleton, which requires Load to have run.
    /// </summary>
    public void SetInput(InputType newInputType, string newInputName, bool save = false)
    {
        if (IsInputOk(newInputType, newInputName) == false)
        {
            Core.DebugLog("SetInput: Incorrect1 for: " + newInputName);
            return;
        }

        inputName = newInputName;
        inputType = newInputType;
        
        if (inputType == InputType.UnityKey)
        {
            KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), inputName);
            fastInputCode = (int)code;
        }
        else if (inputType == InputType.UnityAxis)
        {
        }
        else
        {
            try
            {
                CustomInputCode code = (CustomInputCode)Enum.Parse(typeof(CustomInputCode), inputName);
                fastInputCode = (int)code;

            }
            catch (Exception ex)
            {
                Core.DebugLog("SetInput: Incorrect2 for: " + newInputName);
                return;
            }
                    
        }

        if (save == true)
        {
            System_InputAction.singleton.SaveActionsToFile();
        }
    }
    public string GetInputName()
    {
        return inputName;
    }

    public InputType GetInputType()
    {
        return inputType;
    }
}

public class InputAction
{
    public string name;
    private bool active;
    public float value;
    public int downCount = 0;
    public List<InputBind> binds;

    /// <summary>
    /// Zeroes the action and each bind's last value. On the next OnUpdate, any input still held
    /// counts as a fresh press and raises OnDown again.
    /// </summary>
    public void Reset()
    {
        downCount = 0;
        value = 0f;
        foreach (InputBind bind in binds)
            bind.value = 0f;
    }

    /// <summary>
    /// Both switching on and switching off clear the values; OnUpdate skips an action while it is
    /// inactive.
    /// </summary>
    public void SetActive(bool state)
    {
        this.active = state;
        Reset();        
    }

    public bool GetActive()
    {
        return active;
    }

    /// <summary>
    /// Returns the first bind with a matching name, or null.
    /// </summary>
    public InputBind GetBind(string bindName)
    {
        for(int i=0;i<binds.Count;i++)
        {
            InputBind bind = binds[i];
            if (bind.bindName == bindName)
            {
                return bind;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes only the first bind with that name; the bindings file is not rewritten here.
    /// </summary>
    public void RemoveBind(string bindName)
    {
        for (int i = 0; i < binds.Count; i++)
        {
            InputBind bind = binds[i];
            if (bind.bindName == bindName)
            {
                binds.Remove(bind);
                return;
            }
        }
    }
}
public class System_InputAction : ISystem
{
    public static System_InputAction singleton;

    /// <summary>
    /// Magnitudes below this count as released after scaling: 0.005 is treated as zero, while 0.01
    /// is not.
    /// </summary>
    static float InputDeadZone = 0.01f;

    private static string savePath;

    List<InputAction> actions = new List<InputAction>();

    /// <summary>
    /// Shared value table indexed by CustomInputCode. Touch buttons and the controller kit write it
    /// through UpdateCustomInput, and custom-type binds read it in OnUpdate.
    /// </summary>
    public static float[] customInputs = new float[System.Enum.GetValues(typeof(CustomInputCode)).Length];

    List<IActionInputListener> listeners = new List<IActionInputListener>();

    public void RegisterListener(IActionInputListener listener)
    {
        listeners.Add(listener);
    }

    public void UnregisterListener(IActionInputListener listener)
    {
        listeners.Remove(listener);
    }

    /// <summary>
    /// The code's integer value is used directly as the array index, so it must be a declared
    /// CustomInputCode member.
    /// </summary>
    public static void UpdateCustomInput(CustomInputCode code,float value)
    {
        customInputs[(int) code] = value;
    }

    public override void Load()
    {
        singleton = this;
        // Every save and lookup uses this one file. Creating it empty here lets
        // GetActionBindFromFile read it before anything has been saved.
        savePath = Application.persistentDataPath+"/InputActions.txt";
        if (File.Exists(savePath) == false)
        {
            FileStream f = File.Create(savePath);
            f.Close();
        }

        string[] joysticks = Input.GetJoystickNames();

        Core.DebugLog("InputActions path = "+savePath);


        // The table is static, so values left from an earlier Load/Unload cycle are cleared here.
        ResetInputs();
    }

    public void ResetInputs()
    {
        for (int i = 0; i < customInputs.Length; i++)
        {
            customInputs[i] = 0f;
        }
    }

    public override void Unload()
    {
        ResetInputs();

        Input.ResetInputAxes();

        singleton = null;
    }

    /// <summary>
    /// Returns the existing action of that name if there is one, so registering twice yields the
    /// same object. A new action starts active with an empty bind list.
    /// </summary>
    public InputAction RegisterAction(string name)
    {
        InputAction existAction = GetAction(name);
        if (existAction== null)
        {
            InputAction action = new InputAction();
            action.name = name;
            action.binds = new List<InputBind>();

            action.SetActive(true);
            
            actions.Add(action);
            return action;
        }
        return existAction;
    }
        
    /// <summary>
    /// Finds or adds a bind by name. A newly added bind comes back blank, and the caller sets its
    /// name and input.
    /// </summary>
    InputBind RegisterActionBind(InputAction bindAction, string bindName)
    {
        for (int i = 0; i < bindAction.binds.Count; i++)
        {
            InputBind bind = bindAction.binds[i];
            if (bind.bindName == bindName)
            {
                return bind;
            }
        }

        InputBind newBind = new InputBind();
      
       
        bindAction.binds.Add(newBind);

        return newBind;
    }

    /// <summary>
    /// A bind found in the file keeps its saved input, unless the caller's defaults differ from the
    /// saved defaults; in that case it switches to the new default and saves. A bind missing from
    /// the file is created from the defaults and saved. The multiplier always comes from the
    /// caller, because it is not stored in the file.
    /// </summary>
    public InputBind AddBind(InputAction action, string bindName,string defaultInputName, InputType defaultInputType, float multipler = 1.0f)
    {
        if (action == null)
        {
            Core.DebugLog("AddBind(): action is null");
            return null;
        }
        // Each call rereads the whole file.
        InputBind bind = GetActionBindFromFile(action, bindName);

        if (bind == null)
        {
            bind = RegisterActionBind(action, bindName);
            bind.bindName = bindName;
            bind.multipler = multipler;
            bind.SetInput(defaultInputType,defaultInputName);
			bind.defaultInputName = defaultInputName;
			bind.defaultInputType = defaultInputType;
            SaveActionsToFile();
        }
        else
        {
            bind.multipler = multipler;
			
			if (bind.defaultInputName!=defaultInputName ||
				bind.defaultInputType != defaultInputType)
			{
				bind.defaultInputName = defaultInputName;
				bind.defaultInputType = defaultInputType;
                bind.SetInput(defaultInputType,defaultInputName);
                SaveActionsToFile();
			}
        }

        

        return bind;
    }

    /// <summary>
    /// Restores and saves the default input, then resets the whole action so bind values from the
    /// old input are not used in the next update.
    /// </summary>
    public void ResetBind(InputAction action, InputBind bind)
    {
        bind.SetInput(bind.defaultInputType, bind.defaultInputName, true);
        action.Reset();
    }


    public InputAction GetAction(string name)
    {
        for (int i = 0; i < actions.Count;i++)
        {
            InputAction action = actions[i];

            if (action.name == name)
            {
                return action;
            }
        }
        return null;
    }



    /// <summary>
    /// Replaces the file with one line per bind, in the form
    /// action;bind;type;input;defaultType;defaultInput. For example:
    /// Jump;Primary;UnityKey;Space;UnityKey;Space.
    /// </summary>
    public void SaveActionsToFile()
    {
        List<string> writer = new List<string>();
        for (int i=0;i<actions.Count;i++)
        {
            InputAction action = actions[i];
            for (int b = 0; b < action.binds.Count; b++)
            {
                InputBind bind = action.binds[b];
                string saveStr = action.name + ";" + bind.bindName + ";" + bind.GetInputType().ToString() + ";" + bind.GetInputName() + ";" + bind.defaultInputType.ToString() + ";" + bind.defaultInputName;
				writer.Add(saveStr);
            }
        }
        File.WriteAllLines(savePath, writer.ToArray());
    }

    /// <summary>
    /// Returns the first line whose action and bind names match, turned into a bind that is found
    /// or added on the action and given the saved input and defaults. Returns null if no line
    /// matches or the saved type does not parse. Every line read needs at least six fields, because
    /// fields 0 to 5 are indexed before the names are compared.
    /// </summary>
    public InputBind GetActionBindFromFile(InputAction action, string bindName)
    {
        string[] saveStrings = File.ReadAllLines(savePath);

        
        foreach (string line in saveStrings)
        {
            string[] strArray = line.Split(new string[] { ";" }, StringSplitOptions.None);
            string actionName = strArray[0];
            string actionBind = strArray[1];
            string inputTypeStr = strArray[2];
            string inputbindTypeString = strArray[3];
			string defInputtypeSttring = strArray[4];
			string defInputNameString = strArray[5];
            if (actionName == action.name && actionBind == bindName)
            {
                InputType type = InputType.None;
                try {
				
                    type = (InputType)Enum.Parse(typeof(InputType), inputTypeStr);
                } catch(Exception ex)
                {
                    Core.DebugLog("GetActionBindFromFile: InputType Incorrect");
                    return null;
                }
				

                InputBind newRegistedBind = RegisterActionBind(action, bindName);

                newRegistedBind.bindName = actionBind;


                // SetInput validates the saved name; if the name is invalid, the bind keeps its
                // previous input.
                newRegistedBind.SetInput(type, inputbindTypeString);
				
				newRegistedBind.defaultInputType = (InputType)Enum.Parse(typeof(InputType), defInputtypeSttring);
				
				newRegistedBind.defaultInputName = defInputNameString;
				
                return newRegistedBind;
            }
        }
        return null;


    }

   /// <summary>
   /// Calls each listener in registration order with the event type, the action name and the value.
   /// </summary>
   void TriggerInputAction(TypeActionInput inputActionType, string actionName, float value)
   {
        for (int i=0;i<listeners.Count;i++)
        {
            listeners[i].OnInputAction(inputActionType, actionName, value);
        }
   }

    public bool IsInput(InputType inputType,string inputName)
    {
        return false;

    }

   /// <summary>
   /// For each active action, reads every bind and scales it. It tracks presses in downCount, which
   /// is kept between 0 and the bind count, and averages only the binds above the dead zone.
   /// Listeners get OnDown on the first held frame, Hold on every held frame, and OnUp once on
   /// release.
   /// </summary>
   public override void OnUpdate()
    {
        for (int i = 0; i < actions.Count; i++)
        {
            InputAction action = actions[i];
            if (action.GetActive() == false) continue;

            float value = 0f;
            int valueCount = 0;
            float lastValue = action.value;
            int lastDownCount = action.downCount;
            for (int j=0;j<action.binds.Count;j++)
            {
                InputBind bind = action.binds[j];
                string inputName = bind.GetInputName();

                InputType inputType = bind.GetInputType();
                float lastBindValue = bind.value;

                if (inputType == InputType.UnityKey)
                {
                    // fastInputCode holds the KeyCode cached by SetInput, so no string parsing
                    // happens per frame.
                    bind.value = Input.GetKey((KeyCode)bind.fastInputCode) ? 1 : 0;
                }
                else if (inputType == InputType.UnityAxis)
                {
                    bind.value = Input.GetAxisRaw(inputName);
                }
                else
                {
                    bind.value = customInputs[bind.fastInputCode];
                   
                }
                // Scaling happens before the dead-zone test. A multiplier of -1 therefore inverts
                // an axis, while the zero test still uses only magnitude.
                bind.value *= bind.multipler;
				

                if (IsZero(bind.value) == false)
                {
                    // A bind's stored value is exactly 0 only after the release branch below or
                    // after Reset, so this condition marks a fresh press.
                    if (lastBindValue == 0)
                    {
                        action.downCount++;
                        if (action.downCount > action.binds.Count)
                        {
                            action.downCount = action.binds.Count;
                        }
					
                    }
                    value += bind.value;
                   
                    valueCount++;
                }
                else
                {
                    if (lastBindValue != 0)
                    {
                        action.downCount--;
                        if (action.downCount < 0)
                        {
                            action.downCount = 0;
                        }
                    }

                    // Snaps sub-dead-zone readings to exactly 0, so next frame's press test
                    // compares against zero.
                    bind.value = 0f;
                }
            }

            // Release happens only if the action was down last frame and no bind is down now.
            // Value is forced to 0 and OnUp fires once.
            if (lastDownCount > 0 && action.downCount <= 0)
            {
                action.downCount = 0;
				
                action.value = 0.0f;
				
                TriggerInputAction(TypeActionInput.OnUp, action.name, action.value);
            }else
            if (action.downCount > 0)
            {
               
			
				// Averages over the held binds only. Binds reading 1.0 and 0.5 give 0.75, while
				// one bind at 1.0 with another idle gives 1.0, not 0.5.
				action.value = value / valueCount;

                // On the frame a press starts, OnDown fires before Hold, so listeners see both.
                if (lastDownCount <= 0)
                {
                    TriggerInputAction(TypeActionInput.OnDown, action.name, action.value);
                }
                TriggerInputAction(TypeActionInput.Hold, action.name, action.value);
            }
        }
    }

    bool IsZero(float val)
    {
        if (Mathf.Abs(val) < InputDeadZone)
        {
            return true;
        }
        return false;
    }

	public static new SystemGroup __group = SystemGroup.Engine;
	public static int __executeOrder = 0;

	
}
