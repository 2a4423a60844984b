using Microsoft.Office.Tools.Ribbon;
using System;

namespace AddInHost
{
    /// <summary>
    /// Does the host's part, and no more: starts the stand-in Excel and Word, loads each add-in with
    /// its Application, and lists the ribbon that each add-in builds.
    /// </summary>
    internal class Program
    {
        private static void Main()
        {
            Print("FenvaTo (Excel)", new FenvaTo.ThisAddIn(new Microsoft.Office.Interop.Excel.Application()).Ribbon1);
            Print("ZalteTra (Word)", new ZalteTra.ThisAddIn(new Microsoft.Office.Interop.Word.Application()).Ribbon1);
            Console.WriteLine("Each button opens a WPF window, which runs only on Windows.");
        }

        private static void Print(string addIn, RibbonBase ribbon)
        {
            Console.WriteLine(addIn + ": " + ribbon.Name);
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                Console.WriteLine("  tab " + tab.Name);
                foreach (RibbonGroup group in tab.Groups)
                {
                    Console.WriteLine("    group " + group.Name);
                    foreach (RibbonControl button in group.Items)
                    {
                        Console.WriteLine("      button " + button.Name);
                    }
                }
            }
        }
    }
}
