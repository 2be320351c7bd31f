// Stand-in for Prism, which the NuGet registry here does not serve: Prism's container on the Unity IoC package.
using System;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    /// <summary>
    /// The container of the host and its modules, handed on to a Unity container. It registers itself as the
    /// <see cref="IContainerProvider"/> that regions and dialogs resolve their views through.
    /// </summary>
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public UnityContainerExtension()
        {
            _container.RegisterInstance<IContainerProvider>(this);
        }

        public void Register(Type from, Type to, string name)
        {
            _container.RegisterType(from, to, name);
        }

        public void RegisterSingleton(Type from, Type to)
        {
            _container.RegisterSingleton(from, to);
        }

        public void RegisterInstance(Type type, object instance)
        {
            _container.RegisterInstance(type, instance);
        }

        public object Resolve(Type type, string name)
        {
            return _container.Resolve(type, name);
        }
    }
}
