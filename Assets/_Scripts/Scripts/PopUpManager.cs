using UnityEngine;
using UnityEngine.UI;

// The in-game popup: shows a message for its type with the buttons asked for.
public class PopUpManager : MonoBehaviour
{
	public static PopUpManager instance;

	public enum TypeOfButton
	{
		yesNo
	}

	public enum TypeOfMessage
	{
		GetCoins_Succ
	}

	public GameObject popUp;
	public Text messageText;
	public GameObject yesNoButtons;

	void Awake()
	{
		// Each Awake overwrites instance, so only the most recently woken popup is reachable
		// through it.
		instance = this;
	}

	public void SetMessage(TypeOfButton button, TypeOfMessage message)
	{
		// A message type with no case here keeps whatever text the popup showed before.
		switch (message) {
		case TypeOfMessage.GetCoins_Succ:
			messageText.text = "Congratulations! You got 250 coins";
			break;
		}
		yesNoButtons.SetActive(button == TypeOfButton.yesNo);
		popUp.SetActive(true);
	}
}
