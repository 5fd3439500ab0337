namespace Applications.Epu.UseCases
{
    using System;

    /// <summary>Tells when the data of the EPU session was stored or changed.</summary>
    public interface ISessionDataSyncService
    {
        /// <summary>
        /// Dependent task view models recheck their availability on either event.
        /// </summary>
        event EventHandler SessionDataStored;

        event EventHandler SessionDataChanged;
    }
}
