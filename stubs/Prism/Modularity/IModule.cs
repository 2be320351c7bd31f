// Stand-in for Prism, which the NuGet registry here does not serve: only the members this project calls.
using Prism.Ioc;

namespace Prism.Modularity
{
    /// <summary>
    /// A module that the host loads: it registers its types, then starts once the container is built.
    /// </summary>
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }
}
