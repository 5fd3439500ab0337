/*
 * Declares the creation of per-foil-hole metadata for one grid square, tagged with the session
 * name, session id and hole spacing.
 */
using Applications.Epu.Datamodel;
using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;
using System.Collections.Generic;

namespace Applications.Epu.Businesslogic.SmartEpu.Util
{
    public interface ISmartFoilHoleMetaDataCreator
    {
        IList<FoilHoleMetaData> CreateGridSquareMetaData(string sessionName, string sessionId, double? holeSpacing, IGridSquare gridSquare);
    }
}
