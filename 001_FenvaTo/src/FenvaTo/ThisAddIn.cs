using App.Core;

namespace FenvaTo
{
    /// <summary>
    /// The Excel add-in. The host (Excel through VSTO) creates it with its running Application;
    /// it registers itself for the screens and builds its ribbon.
    /// </summary>
    public class ThisAddIn
    {
        public ThisAddIn(Microsoft.Office.Interop.Excel.Application application)
        {
            Application = application;
            Globals.SetThisAddIn(this);
            Ribbon1 = new Ribbon1();
        }

        public Microsoft.Office.Interop.Excel.Application Application { get; }

        public Ribbon1 Ribbon1 { get; }
    }
}
