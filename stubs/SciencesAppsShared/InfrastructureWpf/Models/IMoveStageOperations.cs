// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf's stage operations: moves the stage so that a point
// of an image comes to the image centre, then calls back.
using System;
using System.Windows;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.InfrastructureWpf.Models
{
    public interface IMoveStageOperations
    {
        void MoveStageIgnoringInstrumentLock(MicroscopeImage image, Point pointOnImage, StageAxisMask axes, Action onCompleted);
    }
}
