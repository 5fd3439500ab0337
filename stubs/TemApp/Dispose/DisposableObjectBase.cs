// Stand-in for TemApp.Core.Utilities.Dispose (the maker's utility library): base class of the dispose pattern.
using System;

namespace TemApp.Core.Utilities.Dispose
{
    public abstract class DisposableObjectBase : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }
    }
}
