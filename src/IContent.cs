/*
 * Base for menu pages, whose OnShow and OnHide UI_MainMenu calls when switching pages.
 */
using UnityEngine;

public class IContent : MonoBehaviour {

	public virtual void OnShow()
	{
		
	}
	
	public virtual void OnHide()
	{
		
	}

}
