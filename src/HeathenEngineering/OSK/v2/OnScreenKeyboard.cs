using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace HeathenEngineering.OSK.v2
{
    /// <summary>
    /// The functional classification of a key on the On Screen Keyboard
    /// </summary>
    public enum KeyClass
    { 
        /// <summary>
        /// A string based key
        /// </summary>
        String,
        /// <summary>
        /// A Shift key commonly used to change the current key set to capital letters or special characters
        /// </summary>
        Shift,
        /// <summary>
        /// Registers non-character input
        /// </summary>
        Return,
        /// <summary>
        /// Registers non-character input
        /// </summary>
        Backspace
    }

    /// <summary>
    /// Handlers receive the keyboard that raised the event as sender, with its details in e.
    /// </summary>
    public delegate void KeyboardEventHandler(OnScreenKeyboard sender, OnScreenKeyboardArguments e);

    /// <summary>
    /// The keyboard that its keys report to: it keeps the case that a Shift key toggles, the key last
    /// pressed, and raises KeyPressed for every key.
    /// </summary>
    public class OnScreenKeyboard : MonoBehaviour
    {
        public OnScreenKeyboardKey ActiveKey;
        public bool IsLowerCase = true;
        public event KeyboardEventHandler KeyPressed;

        public void ActivateKey(OnScreenKeyboardKey key)
        {
            ActiveKey = key;
            if (key.type == KeyClass.Shift)
                IsLowerCase = !IsLowerCase;
            if (KeyPressed != null)
                KeyPressed(this, new OnScreenKeyboardArguments(key));
        }
    }
}
