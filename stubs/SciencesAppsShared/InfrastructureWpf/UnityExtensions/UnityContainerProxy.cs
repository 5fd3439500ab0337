// Stand-in for the maker's shared WPF infrastructure (Applications.SciencesAppsShared.InfrastructureWpf):
// the container proxy, handing every call on to a real Unity container.
using Unity;
using Unity.Injection;

namespace Applications.SciencesAppsShared.InfrastructureWpf.UnityExtensions
{
    public class UnityContainerProxy : IUnityContainerProxy
    {
        private readonly IUnityContainer container;

        public UnityContainerProxy(IUnityContainer container)
        {
            this.container = container;
        }

        public IUnityContainerProxy RegisterType<TFrom, TTo>(string name, params InjectionMember[] injectionMembers)
            where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>((string)name, injectionMembers);
            return this;
        }

        public T Resolve<T>() => container.Resolve<T>();
    }
}
