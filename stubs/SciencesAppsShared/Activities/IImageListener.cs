// Stand-in for the SciencesAppsShared activities library: receives the images an activity produced (handed in by the caller).
using System;
using Rendario.SharedObjects;

namespace Applications.SciencesAppsShared.Activities
{
    public interface IImageListener
    {
        void SendImage(IServiceProvider serviceProvider, MicroscopeImage image);
    }
}
