namespace Applications.Epu.Datamodel
{
    /// <summary>The multi-grid session the EPU sessions belong to.</summary>
    public interface IMultiGridSession
    {
        /// <summary>
        /// Read-only here, but MultiGridSession lets it be set.
        /// </summary>
        string AthenaUserName { get; }
    }
}
