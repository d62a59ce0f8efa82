using System;

namespace Zalviria.Win.Core.Controls.Forms
{
    /// <summary>
    /// Carries the data a form hands to its DataChanged listeners when it closes.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        public object Data { get; set; }
    }

    public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);
}
