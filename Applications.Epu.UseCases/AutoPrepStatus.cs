namespace Applications.Epu.UseCases
{
    /// <summary>The state of the automatic preparation of the grid squares.</summary>
    public enum AutoPrepStatus
    {
    }
}
