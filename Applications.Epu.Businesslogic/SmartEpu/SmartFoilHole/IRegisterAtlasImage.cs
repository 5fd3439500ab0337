/*
 * Chain step that registers the atlas image and yields the data-preparation step.
 */
using System.Threading.Tasks;

namespace Applications.Epu.Businesslogic.SmartEpu.SmartFoilHole
{
    public interface IRegisterAtlasImage
    {
        Task<IPrepareGridSquareData> RegisterAtlasImage();
    }
}
