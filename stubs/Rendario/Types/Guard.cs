// Stand-in for Rendario.Applications.Common.Types (the maker's common types): argument checks.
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
