/*
 * Holds the Text that the console fills with one log message for each item it instantiates.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualDebugConsoleItem : MonoBehaviour {

	public Text txt;

}
