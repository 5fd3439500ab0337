// Stand-in for Rendario.Applications.Common.Services (the maker's microscope services): an in-memory instrument lock;
// Lock gives a token, Unlock with that token releases it.
using System;

namespace Rendario.Applications.Common.Services
{
    public class InstrumentLockService : IInstrumentLockService
    {
        private readonly object _sync = new object();
        private object _token;
        private string _owner;

        public event EventHandler LockStateChanged;

        public bool IsLocked()
        {
            lock (_sync)
            {
                return _token != null;
            }
        }

        public object Lock(string owner)
        {
            lock (_sync)
            {
                if (_token != null)
                {
                    throw new InvalidOperationException($"The instrument is locked by {_owner}.");
                }

                _token = new object();
                _owner = owner;
            }

            LockStateChanged?.Invoke(this, EventArgs.Empty);
            return _token;
        }

        public void Unlock(ref object token)
        {
            lock (_sync)
            {
                if (token == null || token != _token)
                {
                    return;
                }

                _token = null;
                _owner = null;
                token = null;
            }

            LockStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
