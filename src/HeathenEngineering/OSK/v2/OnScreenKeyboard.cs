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
}
