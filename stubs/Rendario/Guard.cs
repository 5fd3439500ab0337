// Stand-in for Rendario.Applications.Common.Types' Guard: argument checks.
using System;

namespace Rendario.Applications.Common.Types
{
    public static class Guard
    {
        public static void ArgumentNotNull(object argument, string name)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }
}
