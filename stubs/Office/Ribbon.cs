// Stand-in for VSTO's ribbon (Microsoft.Office.Tools.Ribbon), which cannot be had here: plain holders of the
// tabs, groups and buttons that an add-in's Ribbon1 builds. Office draws the real ribbon and raises Click.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public class RibbonControl
    {
        public string Name { get; set; }

        public string Label { get; set; }
    }

    public class RibbonBase : RibbonControl
    {
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }

    public class RibbonTab : RibbonControl
    {
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;
    }
}
