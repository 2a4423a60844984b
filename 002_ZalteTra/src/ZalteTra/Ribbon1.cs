/*
 * Builds the Word add-in's ribbon in code: one tab and one group with two buttons. One button's
 * label is fixed text and the other comes from StringTable.LoadString53. Each Click creates a new
 * window object and shows it.
 */
using Microsoft.Office.Tools.Ribbon;
using Resources2;
using ZalteTra.Knowledge;
using ZalteTra.StyleManager;

namespace ZalteTra
{
    /// <summary>
    /// The add-in's tab: one button for each window, labelled with the window's title.
    /// </summary>
    public class Ribbon1 : RibbonBase
    {
        internal RibbonTab tab1;
        internal RibbonGroup group1;
        internal RibbonButton styleManagerButton;
        internal RibbonButton ibLawsButton;

        public Ribbon1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            tab1 = new RibbonTab();
            group1 = new RibbonGroup();
            styleManagerButton = new RibbonButton();
            ibLawsButton = new RibbonButton();

            tab1.Groups.Add(group1);
            tab1.Label = "ZalteTra";
            tab1.Name = "tab1";

            group1.Items.Add(styleManagerButton);
            group1.Items.Add(ibLawsButton);
            group1.Label = "ZalteTra";
            group1.Name = "group1";

            styleManagerButton.Label = "Style Manager";
            styleManagerButton.Name = "styleManagerButton";
            styleManagerButton.Click += new RibbonControlEventHandler(StyleManagerButton_Click);

            ibLawsButton.Label = StringTable.LoadString53();
            ibLawsButton.Name = "ibLawsButton";
            ibLawsButton.Click += new RibbonControlEventHandler(IBLawsButton_Click);

            Name = "Ribbon1";
            Tabs.Add(tab1);
        }

        private void StyleManagerButton_Click(object sender, RibbonControlEventArgs e)
        {
            new StyleManagerContainer().Show();
        }

        private void IBLawsButton_Click(object sender, RibbonControlEventArgs e)
        {
            new IBLawsContainer().Show();
        }
    }
}
