namespace HeathenEngineering.OSK.v2
{
    /// <summary>
    /// The details of a KeyPressed event: the key that was pressed.
    /// </summary>
    public class OnScreenKeyboardArguments : System.EventArgs
    {
        public OnScreenKeyboardKey KeyPressed { get; private set; }

        public OnScreenKeyboardArguments(OnScreenKeyboardKey key)
        {
            KeyPressed = key;
        }
    }
}
