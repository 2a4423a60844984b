/*
 * Shows a WebView2 page inside a WPF control. When the grid loads, it creates a browser
 * environment whose user data folder comes from StringTable, then navigates to an address taken
 * from StringTable. When the grid unloads, it disposes the browser.
 */
using Resources2;
using Microsoft.Web.WebView2.Core;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ZalteTra.Knowledge
{
	public partial class IBLaws : UserControl
	{
		public IBLaws()
		{
			InitializeComponent();
		}

		private async void Grid_Loaded(object sender, RoutedEventArgs e)
		{
			// Awaited before Source is set so the control starts on this environment; setting
			// Source first would start it with the default one.
			await InitializeWebView2();
			WebView.Source = new Uri(StringTable.LoadString58());
		}

		private async Task InitializeWebView2()
		{
			string userDataFolder = StringTable.LoadString59();
			CoreWebView2Environment coreWebView2Environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder, null);
			await WebView.EnsureCoreWebView2Async(coreWebView2Environment);
		}

		private void Grid_Unloaded(object sender, RoutedEventArgs e)
		{
			WebView.Dispose();
		}
	}
}
