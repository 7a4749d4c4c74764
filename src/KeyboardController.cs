/*
 * Drives an on-screen keyboard that fills outputText with up to three characters. Start subscribes
 * to key presses and hides the keyboard. Muestra reveals it with the keyboardIn animation in upper
 * case. Oculta plays keyboardOut and deactivates the keyboard one second later. anim must exist on
 * this object for Muestra and Oculta.
 */
using UnityEngine;
using System.Collections;
#region For requires Directives
using HeathenEngineering.OSK.v2;
using UnityEngine.EventSystems;
#endregion
public class KeyboardController : MonoBehaviour {
	public UnityEngine.UI.Text outputText;
	public OnScreenKeyboard keyboard;
	public OnScreenKeyboardKey teclaShift;
	Animation anim;
	// Use this for initialization
	void Start()
	{
		anim= GetComponent<Animation>();
		if (keyboard != null)
		{
			keyboard.KeyPressed += keyboardKeyPressed;
			EventSystem.current.SetSelectedGameObject(keyboard.ActiveKey.gameObject);
			keyboard.gameObject.SetActive(false);
			Oculta();
		}
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void Muestra()
	{
		keyboard.gameObject.SetActive(true);
		// Pressing Shift while in lower case makes every showing start in upper case.
		if (keyboard.IsLowerCase)
			teclaShift.PressKey();

		anim.clip= anim.GetClip("keyboardIn");
		anim.Play();

	}
	public void Oculta()
	{
		anim.clip= anim.GetClip("keyboardOut");
		anim.Play();
		StartCoroutine( OcultaFin() );
	}
	IEnumerator OcultaFin()
	{
		// The one-second wait lets the out animation play before the keyboard is switched off.
		yield return new WaitForSeconds(1.0f);
		keyboard.gameObject.SetActive(false);
		print("kb oculto!");
	}

	public void PoneLetra(int n)
	{
		

	}

	private void keyboardKeyPressed(OnScreenKeyboard sender, OnScreenKeyboardArguments args)
	{

		switch(args.KeyPressed.type )
		{
		case KeyClass.Backspace :
			if (outputText.text.Length > 0)
			{
				outputText.text= outputText.text.Substring(0, (outputText.text.Length-1));
			}
			break;
		case KeyClass.Return :
			if (outputText.text.Length < 3)
				outputText.text+= args.KeyPressed.ToString();
			break;
		case KeyClass.Shift:				
			break;
        case KeyClass.String:
            if (outputText.text.Length < 3)
                outputText.text += args.KeyPressed.ToString();
			// Once the text reaches three characters, the keyboard hides itself.
			if (outputText.text.Length == 3)
				Oculta();
			break;
		}
	}

}
