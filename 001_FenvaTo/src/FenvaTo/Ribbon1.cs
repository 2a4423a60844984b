/*
 * Builds the Excel add-in's ribbon in code: one tab holding one group with two buttons. Each
 * button's Click handler creates a new window object and shows it, so every click opens another
 * instance.
 */
using FenvaTo.GenerateConfirmations;
using FenvaTo.RecognizeWaybill;
using Microsoft.Office.Tools.Ribbon;

namespace FenvaTo
{
    /// <summary>
    /// The add-in's tab: one button for each window, labelled with the window's title.
    /// </summary>
    public class Ribbon1 : RibbonBase
    {
        internal RibbonTab tab1;
        internal RibbonGroup group1;
        internal RibbonButton recognizeWaybillButton;
        internal RibbonButton generateConfirmationsButton;

        public Ribbon1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            tab1 = new RibbonTab();
            group1 = new RibbonGroup();
            recognizeWaybillButton = new RibbonButton();
            generateConfirmationsButton = new RibbonButton();

            tab1.Groups.Add(group1);
            tab1.Label = "FenvaTo";
            tab1.Name = "tab1";

            group1.Items.Add(recognizeWaybillButton);
            group1.Items.Add(generateConfirmationsButton);
            group1.Label = "FenvaTo";
            group1.Name = "group1";

            recognizeWaybillButton.Label = "运单识别";
            recognizeWaybillButton.Name = "recognizeWaybillButton";
            recognizeWaybillButton.Click += new RibbonControlEventHandler(RecognizeWaybillButton_Click);

            generateConfirmationsButton.Label = "函证识别处理";
            generateConfirmationsButton.Name = "generateConfirmationsButton";
            generateConfirmationsButton.Click += new RibbonControlEventHandler(GenerateConfirmationsButton_Click);

            Name = "Ribbon1";
            Tabs.Add(tab1);
        }

        private void RecognizeWaybillButton_Click(object sender, RibbonControlEventArgs e)
        {
            new RecognizeWaybillContaner().Show();
        }

        private void GenerateConfirmationsButton_Click(object sender, RibbonControlEventArgs e)
        {
            new GenerateConfirmationsContianer().Show();
        }
    }
}
