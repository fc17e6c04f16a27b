namespace GarneTo.Common.Helpers
{
    /// <summary>
    /// Which button of a dialog was pressed.
    /// </summary>
    public static class ButtonSender
    {
        public const int Confirm = 0;
        public const int Cancel = 1;
    }
}
