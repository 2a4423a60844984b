namespace App.Core
{
    /// <summary>
    /// Where the screens find the running add-in, and through it Excel.
    /// </summary>
    internal static class Globals
    {
        private static FenvaTo.ThisAddIn thisAddIn;

        internal static FenvaTo.ThisAddIn GetThisAddIn()
        {
            return thisAddIn;
        }

        internal static void SetThisAddIn(FenvaTo.ThisAddIn addIn)
        {
            thisAddIn = addIn;
        }
    }
}
