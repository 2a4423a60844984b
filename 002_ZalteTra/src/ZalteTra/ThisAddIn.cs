using DocumentStyles;

namespace ZalteTra
{
    /// <summary>
    /// The Word add-in. The host (Word through VSTO) creates it with its running Application;
    /// it registers itself for the style scanner and builds its ribbon.
    /// </summary>
    public class ThisAddIn
    {
        public ThisAddIn(Microsoft.Office.Interop.Word.Application application)
        {
            Application = application;
            HostContext.SetAddIn(this);
            Ribbon1 = new Ribbon1();
        }

        public Microsoft.Office.Interop.Word.Application Application { get; }

        public Ribbon1 Ribbon1 { get; }
    }
}
