// Stand-in for Rendario.Applications.Common.Services (the maker's microscope services): the lock one user of the
// microscope holds while it drives it.
using System;

namespace Rendario.Applications.Common.Services
{
    public interface IInstrumentLockService
    {
        event EventHandler LockStateChanged;

        bool IsLocked();
        object Lock(string owner);
        void Unlock(ref object token);
    }
}
