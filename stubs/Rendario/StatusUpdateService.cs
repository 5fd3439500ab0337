// Stand-in for the Rendario status service of the maker's shared libraries: writes each report with its kind
// (Error, Message, Notification, Status) through System.Diagnostics.Trace and raises Reported with both.
using System;
using System.Diagnostics;

namespace Rendario.Applications.Common.Services
{
    public class StatusUpdateService : IStatusUpdateService
    {
        /// <summary>Raised for each report with its kind and message.</summary>
        public event Action<string, string> Reported;

        public void ReportError(string message) => Report("Error", message);

        public void ReportMessage(string message) => Report("Message", message);

        public void ReportNotification(string message) => Report("Notification", message);

        public void ReportStatus(string message) => Report("Status", message);

        private void Report(string kind, string message)
        {
            Trace.WriteLine($"{kind}: {message}", nameof(StatusUpdateService));
            Reported?.Invoke(kind, message);
        }
    }
}
