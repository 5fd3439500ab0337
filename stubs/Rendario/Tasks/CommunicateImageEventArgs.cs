// Stand-in for Rendario.Applications.Common.Tasks (the maker's task framework): an image a task publishes, with its description.
using System;
using Rendario.SharedObjects;

namespace Rendario.Applications.Common.Tasks
{
    public class CommunicateImageEventArgs : EventArgs
    {
        public CommunicateImageEventArgs(MicroscopeImage image, string description)
        {
            Image = image;
            Description = description;
        }

        public MicroscopeImage Image { get; }
        public string Description { get; }
    }
}
