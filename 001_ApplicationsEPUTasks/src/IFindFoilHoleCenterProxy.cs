using Fei.SharedObjects;
using Fei.Types;

namespace Applications.Epu.Tasks
{
    public interface IFindFoilHoleCenterProxy
    {
        void Execute(MicroscopeImage image);
        Shape2D FoilHole { get; }
    }
}
