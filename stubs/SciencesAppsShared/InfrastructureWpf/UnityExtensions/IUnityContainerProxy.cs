// Stand-in for the maker's shared WPF infrastructure (Applications.SciencesAppsShared.InfrastructureWpf):
// the dependency-injection container handed to modules.
using Unity.Injection;

namespace Applications.SciencesAppsShared.InfrastructureWpf.UnityExtensions
{
    public interface IUnityContainerProxy
    {
        IUnityContainerProxy RegisterType<TFrom, TTo>(string name, params InjectionMember[] injectionMembers)
            where TTo : TFrom;

        T Resolve<T>();
    }
}
