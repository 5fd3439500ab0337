/*
 * One check, run on demand, that reports its outcome as a Result.
 */
namespace Applications.Epu.UseCases.SanityChecks
{
    using TemApp.Core.Utilities.Tasks;

    public interface ISanityCheck
    {
        Result Check();
    }
}
