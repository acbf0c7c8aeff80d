using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Serializable so a button's image, animator and transform are set as one field.
/// </summary>
[System.Serializable]
public class MyButton
{
	public	Image	_image	;
	public	Animator	_Anim	;	//Animation for the Button // can use for More effect
	public	Transform	_transform	;	//Button Transform
}
