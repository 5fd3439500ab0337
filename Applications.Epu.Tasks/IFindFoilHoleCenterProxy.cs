/*
 * Finds an image's foil hole; FoilHole holds the result after Execute.
 */
using Rendario.SharedObjects;
using Rendario.Types;

namespace Applications.Epu.Tasks
{
    public interface IFindFoilHoleCenterProxy
    {
        void Execute(MicroscopeImage image);
        Shape2D FoilHole { get; }
    }
}
