namespace Applications.Epu.Tasks.Interfaces
{
    /// <summary>
    /// Beam centering and C3 aperture handling settings of a monochromated microscope.
    /// </summary>
    public interface IMonochromatorSettings
    {
    }
}
