using UnityEngine;

namespace HeathenEngineering.OSK.v2
{
    /// <summary>
    /// A key of the On Screen Keyboard: pressing it reports to its keyboard.
    /// </summary>
    public class OnScreenKeyboardKey : MonoBehaviour
    {
        public KeyClass type;
        public string key;
        public OnScreenKeyboard keyboard;

        public void PressKey()
        {
            keyboard.ActivateKey(this);
        }

        /// <summary>
        /// The key's character in the keyboard's current case.
        /// </summary>
        public override string ToString()
        {
            return keyboard.IsLowerCase ? key.ToLower() : key.ToUpper();
        }
    }
}
