/*
 * A bindable row model for one scan file. Every property is a string held in a backing field, and
 * every setter goes through SetProperty. SetProperty stores the value and raises PropertyChanged
 * with the property's name, but only when the value differs. A bound view can therefore refresh
 * just the cell for Status or a recognized field when it is set, while assigning an equal value
 * raises nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenvaTo.RecognizeWaybill
{
    /// <summary>
    /// One scan file in the grid, and what the recognition service read from it. Each change is
    /// raised, so the grid shows the status as it changes.
    /// </summary>
    public class RecognizeTaskItem : INotifyPropertyChanged
    {
        private string filePath;
        public string FilePath
        {
            get { return filePath; }
            set { SetProperty(ref filePath, value); }
        }

        private string status;
        public string Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        private string orderNumber;
        public string OrderNumber
        {
            get { return orderNumber; }
            set { SetProperty(ref orderNumber, value); }
        }

        private string recipientName;
        public string RecipientName
        {
            get { return recipientName; }
            set { SetProperty(ref recipientName, value); }
        }

        private string recipientAddress;
        public string RecipientAddress
        {
            get { return recipientAddress; }
            set { SetProperty(ref recipientAddress, value); }
        }

        private string recipientPhone;
        public string RecipientPhone
        {
            get { return recipientPhone; }
            set { SetProperty(ref recipientPhone, value); }
        }

        private string senderName;
        public string SenderName
        {
            get { return senderName; }
            set { SetProperty(ref senderName, value); }
        }

        private string senderAddress;
        public string SenderAddress
        {
            get { return senderAddress; }
            set { SetProperty(ref senderAddress, value); }
        }

        private string senderPhone;
        public string SenderPhone
        {
            get { return senderPhone; }
            set { SetProperty(ref senderPhone, value); }
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling setter's name, such as "Status", so
        /// the setters pass only the field and the value. The comparison is ordinal string
        /// equality: setting null over null, or "ok" over "ok", leaves the field alone and raises
        /// no event.
        /// </summary>
        private void SetProperty(ref string field, string value, [CallerMemberName] string propertyName = null)
        {
            if (field != value)
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Handlers run synchronously inside the setter that made the change; with no subscribers
        /// the event is null and the ?. skips the call.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
