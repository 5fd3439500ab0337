// Stand-in for Prism's INotification (Prism.Interactivity.InteractionRequest): what an interaction request shows.
namespace Prism.Interactivity.InteractionRequest
{
    public interface INotification
    {
        string Title { get; set; }

        object Content { get; set; }
    }
}
