/*
 * Writes a given string into the assigned UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageTextHandler : MonoBehaviour {

	public Text msg;


	public void SetMessageText(string _msg)
	{
		msg.text = _msg;
	}
}
