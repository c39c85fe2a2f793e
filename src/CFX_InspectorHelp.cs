/*
 * Stores inspector help data; a context menu entry clears the lock flag.
 */
using System;
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour
{
	public bool Locked;
	public string Title;
	public String HelpText;
	public int MsgType;


	[ContextMenu("Unlock editing")]
	void Unlock()
	{
		Locked = false;
	}
	
	
}
