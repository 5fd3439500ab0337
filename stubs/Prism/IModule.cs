// Stand-in for Prism (Prism.Modularity, not served here): a module that a Prism host initializes once it is loaded.
namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
