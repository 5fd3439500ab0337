// Stand-in for Prism's InteractionRequest<T> (Prism.Interactivity.InteractionRequest): a view model asks its view
// to show a notification; the view (subscribed to Raised) shows it and writes the answer into it before Raise returns.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    public class InteractionRequest<T> where T : INotification
    {
        public event Action<T> Raised;

        public void Raise(T context) => Raised?.Invoke(context);
    }
}
