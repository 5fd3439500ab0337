namespace Applications.Epu.UseCases
{
    using System.Threading.Tasks;
    using Applications.Epu.Datamodel;
    using Applications.SciencesAppsShared.GridAtlas.Datamodel;

    /// <summary>
    /// Aligns the atlas to the sample on the stage (handed in by the caller).
    /// </summary>
    public interface IEpuAtlasAlignmentAgent
    {
        /// <summary>
        /// onProgress receives progress while the returned task runs.
        /// </summary>
        Task Apply(IAtlas atlas, ISample sample, ProgressAction onProgress);
    }
}
