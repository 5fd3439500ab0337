using Applications.Epu.Datamodel;
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Applications.Epu.Businesslogic.SmartEpu.Util
{
    /// <summary>
    /// Creates the metadata of the foil holes (target locations) of a grid square, one entry per target location.
    /// </summary>
    public class SmartFoilHoleMetaDataCreator : ISmartFoilHoleMetaDataCreator
    {
        /// <summary>
        /// Entries follow the order of TargetLocations, and an empty square gives an empty list. A
        /// null holeSpacing is copied through unchanged.
        /// </summary>
        public IList<FoilHoleMetaData> CreateGridSquareMetaData(string sessionName, string sessionId, double? holeSpacing, IGridSquare gridSquare)
        {
            // ToList builds the list now, so later changes to TargetLocations leave the returned
            // list as it is.
            return gridSquare.TargetLocations.Select(targetLocation => new FoilHoleMetaData
            {
                SessionName = sessionName,
                SessionId = sessionId,
                GridSquareId = gridSquare.Id,
                FoilHoleId = targetLocation.Id,
                HoleSpacing = holeSpacing
            }).ToList();
        }
    }
}
