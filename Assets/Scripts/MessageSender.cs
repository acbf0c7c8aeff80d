/*
 * Inspector-set data holder: a task value plus message text and type.
 */
using UnityEngine;

public class MessageSender : MonoBehaviour {

	public int taskValue;
	public string message="" , typeOfMsg="";
}
