// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's MessageBoxNotification: a question shown as a
// message box through an interaction request; the view writes the operator's answer into UserResponse.
using System.Windows;
using Prism.Interactivity.InteractionRequest;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Interactivity
{
    public class MessageBoxNotification : INotification
    {
        public string Title { get; set; }

        public object Content { get; set; }

        public MessageBoxButton AllowedUserResponses { get; set; }

        public MessageBoxResult UserResponse { get; set; }
    }
}
