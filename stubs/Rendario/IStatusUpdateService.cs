// Stand-in for the Rendario status service of the maker's shared libraries: where the program reports
// status lines, messages, notifications and errors to the operator.
namespace Rendario.Applications.Common.Services
{
    public interface IStatusUpdateService
    {
        void ReportError(string message);
        void ReportMessage(string message);
        void ReportNotification(string message);
        void ReportStatus(string message);
    }
}
