// Stand-in for the SciencesAppsShared runtime checks: a check stays suspended until every object returned by
// SuspendRuntimeCheck for it is disposed.
using System;
using System.Collections.Generic;
using Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic.Interfaces;

namespace Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic
{
    public class RuntimeChecksManager : IRuntimeChecksManager
    {
        private readonly Dictionary<string, int> _suspensions = new Dictionary<string, int>();

        public IDisposable SuspendRuntimeCheck(string runtimeCheckId)
        {
            lock (_suspensions)
            {
                _suspensions.TryGetValue(runtimeCheckId, out var count);
                _suspensions[runtimeCheckId] = count + 1;
            }

            return new Suspension(this, runtimeCheckId);
        }

        public bool IsSuspended(string runtimeCheckId)
        {
            lock (_suspensions)
            {
                return _suspensions.ContainsKey(runtimeCheckId);
            }
        }

        private void Release(string runtimeCheckId)
        {
            lock (_suspensions)
            {
                if (--_suspensions[runtimeCheckId] == 0)
                {
                    _suspensions.Remove(runtimeCheckId);
                }
            }
        }

        private sealed class Suspension : IDisposable
        {
            private RuntimeChecksManager _manager;
            private readonly string _runtimeCheckId;

            public Suspension(RuntimeChecksManager manager, string runtimeCheckId)
            {
                _manager = manager;
                _runtimeCheckId = runtimeCheckId;
            }

            public void Dispose()
            {
                _manager?.Release(_runtimeCheckId);
                _manager = null;
            }
        }
    }
}
