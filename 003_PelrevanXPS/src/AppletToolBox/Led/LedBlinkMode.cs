namespace Pelrevan.XPS.AppletToolBox.Led
{
    /// <summary>
    /// How a LED shows its state.
    /// </summary>
    public enum LedBlinkMode
    {
        Off,
        On,
        Blink
    }
}
