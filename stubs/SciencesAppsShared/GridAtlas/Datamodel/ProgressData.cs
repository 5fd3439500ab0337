// Stand-in for the Atlas application (SciencesAppsShared GridAtlas): a progress report: an error message or a notification.
namespace Applications.SciencesAppsShared.GridAtlas.Datamodel
{
    public class ProgressData
    {
        private ProgressData(bool isError, string message)
        {
            IsError = isError;
            Message = message;
        }

        public bool IsError { get; }

        public string Message { get; }

        public static ProgressData ErrorMessage(string message) => new ProgressData(true, message);

        public static ProgressData Notification(string message) => new ProgressData(false, message);
    }
}
