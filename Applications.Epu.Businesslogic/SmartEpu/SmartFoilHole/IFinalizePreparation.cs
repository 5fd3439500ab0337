/*
 * Chain step whose task yields the next step, which requests foil holes.
 */
using System.Threading.Tasks;

namespace Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole
{
    public interface IFinalizePreparation
    {
        Task<IRequestFoilHoles> FinalizePreparationRun();
    }
}
