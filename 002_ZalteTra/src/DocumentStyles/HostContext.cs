namespace DocumentStyles
{
    /// <summary>
    /// Where the style scanner finds the running add-in, and through it Word.
    /// </summary>
    internal static class HostContext
    {
        private static ZalteTra.ThisAddIn addIn;

        internal static ZalteTra.ThisAddIn GetAddIn()
        {
            return addIn;
        }

        internal static void SetAddIn(ZalteTra.ThisAddIn thisAddIn)
        {
            addIn = thisAddIn;
        }
    }
}
