/*
 * WPF control that lists a Word document's styles, lets the user filter and select them, and
 * deletes the selection in the background. Scanning and deletion each create a fresh
 * BackgroundWorker stored in the shared bw field. Its DoWork handler calls StyleScanner, and its
 * completion handler updates Styles on the UI thread. Buttons are disabled while a worker runs and
 * re-enabled in both completion handlers. Styles is the binding source, and StyleInfo items raise
 * a change notification for each property so that checkboxes and columns stay current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace ZalteTra.StyleManager
{
    public partial class StyleManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the worker that is currently running. The DoWork handlers read cancellation and
        /// pass progress through this field, so it must not be replaced while a run is active.
        /// </summary>
        private BackgroundWorker bw;

        /// <summary>
        /// Setting a new collection raises PropertyChanged so bindings switch to it. The default
        /// collection view then belongs to the new object, which is why the filter is reapplied
        /// after a scan.
        /// </summary>
        public ObservableCollection<StyleInfo> Styles
        {
            get { return styles; }
            set
            {
                if (styles != value)
                {
                    styles = value;
                    OnPropertyChanged();
                }
            }
        }
        private ObservableCollection<StyleInfo> styles = new ObservableCollection<StyleInfo>();

        public class StyleInfo : INotifyPropertyChanged
        {
            private bool isSelected;
            public bool IsSelected
            {
                get
                {
                    return isSelected;
                }
                set
                {
                    if (isSelected != value)
                    {
                        isSelected = value;
                        OnPropertyChanged();
                    }
                }
            }

            private string styleName;
            public string StyleName
            {
                get
                {
                    return styleName;
                }
                set
                {
                    if (styleName != value)
                    {
                        styleName = value;
                        OnPropertyChanged();
                    }
                }
            }

            private bool isBuiltIn;
            public bool IsBuiltIn
            {
                get
                {
                    return isBuiltIn;
                }
                set
                {
                    if (isBuiltIn != value)
                    {
                        isBuiltIn = value;
                        OnPropertyChanged();
                    }
                }
            }

            private bool isUsed;
            public bool IsUsed
            {
                get
                {
                    return isUsed;
                }
                set
                {
                    if (isUsed != value)
                    {
                        isUsed = value;
                        OnPropertyChanged();
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public StyleManager()
        {
            InitializeComponent();
            // Makes the control its own binding source, so XAML bindings resolve Styles and the
            // other public members.
            DataContext = this;
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            SetButtonsEnabled(false);

            // The old entries are cleared before the scan, so a cancelled scan leaves this empty
            // collection in place.
            Styles.Clear();

            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;

            bw.DoWork += bw_DoWork;
            bw.ProgressChanged += bw_ProgressChanged;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;

            progressBar.Visibility = Visibility.Visible;
            bw.RunWorkerAsync();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // A null result means the scan was cancelled. The worker is then reported as cancelled
            // instead of completing with data, and Styles keeps its collection.
            ObservableCollection<StyleInfo> scannedStyles = DocumentStyles.StyleScanner.GetWordStyles(bw, 0, 100);
            if (scannedStyles == null)
            {
                e.Cancel = true;
                return;
            }
            Styles = scannedStyles;

            // Checked again after the scan returns, so a cancellation that arrives after results
            // are assigned still marks the run as cancelled, although Styles already holds the new
            // data.
            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
        }

        private void DeleteProcess_DoWork(object sender, DoWorkEventArgs e)
        {
            // The list passed to RunWorkerAsync arrives as e.Argument.
            List<StyleInfo> stylesToDelete = e.Argument as List<StyleInfo>;
            List<StyleInfo> remainingStyles = DocumentStyles.StyleScanner.DeleteStyles(stylesToDelete, bw, 0, 100);
            if (remainingStyles == null)
            {
                e.Cancel = true;
                return;
            }

            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            List<string> deletedStyleNames = new List<string>();
            // StyleInfo does not override Equals, so Contains compares references: an entry counts
            // as deleted only if that same object is absent from the remaining list. E.g. sending
            // A, B and C and getting back B yields the names of A and C.
            foreach (StyleInfo styleInfo in stylesToDelete)
            {
                if (!remainingStyles.Contains(styleInfo))
                {
                    deletedStyleNames.Add(styleInfo.StyleName);
                }
            }
            // DeleteProcess_RunWorkerCompleted reads these names on the UI thread and removes the
            // matching Styles entries there.
            e.Result = deletedStyleNames;
        }

        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }

        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar.Visibility = Visibility.Hidden;
            ShowError(e);
            // Reapplies the filter to the default view of the Styles collection, which may be a
            // new object after the scan.
            FilterStyles();
            SetButtonsEnabled(true);
            return;
        }

        void DeleteProcess_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled or failed run has no result to read.
            List<string> deletedStyleNames = e.Cancelled || e.Error != null ? new List<string>() : e.Result as List<string>;

            progressBar.Visibility = Visibility.Hidden;
            ShowError(e);
            foreach (string styleName in deletedStyleNames)
            {
                // Removes the first entry with that name; if none matches, FirstOrDefault yields
                // null and Remove does nothing.
                Styles.Remove(Styles.FirstOrDefault(x => x.StyleName == styleName));
            }
            SetButtonsEnabled(true);
            return;
        }

        private void SelectAllNotUsedButton_Click(object sender, RoutedEventArgs e)
        {
            // ToList takes a snapshot of the matches first, and selections already made on other
            // styles are left as they are.
            foreach (StyleInfo s in Styles.Where(x => (!x.IsUsed && !x.IsBuiltIn)).ToList())
            {
                s.IsSelected = true;
            }
        }

        private void RemoveStylesButton_Click(object sender, RoutedEventArgs e)
        {
            List<StyleInfo> stylesToDelete = Styles.Where(x => x.IsSelected).ToList();

            // Declining stops here. An empty selection still goes ahead and runs the worker with
            // an empty list.
            if (MessageBox.Show("Видалити вибрані стилі (" + stylesToDelete.Count.ToString() + ")?", "Style Manager", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }

            SetButtonsEnabled(false);
            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;

            bw.DoWork += DeleteProcess_DoWork;
            bw.ProgressChanged += bw_ProgressChanged;
            bw.RunWorkerCompleted += DeleteProcess_RunWorkerCompleted;

            progressBar.Visibility = Visibility.Visible;
            // The list is a snapshot taken before the dialog, so later checkbox changes do not
            // affect this run.
            bw.RunWorkerAsync(stylesToDelete);
        }

        private void ShowError(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Style Manager", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Disabling every start button keeps a second worker from replacing bw while one is
        /// running.
        /// </summary>
        private void SetButtonsEnabled(bool isEnabled)
        {
            builtInCheckBox.IsEnabled = isEnabled;
            scanButton.IsEnabled = isEnabled;
            selectUnusedButton.IsEnabled = isEnabled;
            deleteButton.IsEnabled = isEnabled;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ShowCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            FilterStyles();
        }

        private void ShowCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            FilterStyles();
        }

        private void FilterStyles()
        {
            ICollectionView stylesView = CollectionViewSource.GetDefaultView(Styles);

            if (stylesView != null)
            {
                stylesView.Filter = ShowFilter;
            }
        }

        private bool ShowFilter(object item)
        {
            if (item is StyleInfo styleInfo)
            {
                // IsChecked is nullable and only true shows built-in styles, so an unchecked or
                // indeterminate box hides them.
                return (builtInCheckBox.IsChecked == true || !styleInfo.IsBuiltIn);
            }
            return false;
        }
    }
}
