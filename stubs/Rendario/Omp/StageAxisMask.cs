// Stand-in for Rendario.Applications.Common.Omp.Interface (the maker's microscope object model): which stage axes a
// move changes.
using System;

namespace Rendario.Applications.Common.Omp.Interface
{
    [Flags]
    public enum StageAxisMask
    {
        X = 1,
        Y = 2,
        XY = X | Y
    }
}
