/*
 * Event arguments that carry whether autofocus is placed automatically; the flag is fixed at
 * construction.
 */
using System;

namespace Applications.Epu.Datamodel
{
    public class AutoPlaceAutoFocusUpdateEventArgs : EventArgs
    {
        public AutoPlaceAutoFocusUpdateEventArgs(bool autoPlacement)
        {
            AutoPlacement = autoPlacement;
        }

        public bool AutoPlacement { get; }
    }
}
