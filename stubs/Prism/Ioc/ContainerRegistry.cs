// Stand-in for Prism, which the NuGet registry here does not serve: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Windows;

namespace Prism.Ioc
{
    /// <summary>
    /// Where the host and the modules register their types.
    /// </summary>
    public interface IContainerRegistry
    {
        void Register(Type from, Type to, string name);

        void RegisterSingleton(Type from, Type to);

        void RegisterInstance(Type type, object instance);
    }

    /// <summary>
    /// Creates the registered types with their dependencies.
    /// </summary>
    public interface IContainerProvider
    {
        object Resolve(Type type, string name);
    }

    public static class ContainerExtensions
    {
        /// <summary>
        /// The view model type of each view registered for navigation or as a dialog.
        /// </summary>
        internal static readonly Dictionary<Type, Type> ViewModelTypes = new Dictionary<Type, Type>();

        public static void RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry) where TTo : TFrom
        {
            containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        }

        public static void RegisterInstance<TInterface>(this IContainerRegistry containerRegistry, TInterface instance)
        {
            containerRegistry.RegisterInstance(typeof(TInterface), instance);
        }

        /// <summary>
        /// Registers the view under its class name, so that a region can navigate to it with its view model.
        /// </summary>
        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterDialog<TView, TViewModel>(typeof(TView).Name);
        }

        /// <summary>
        /// Registers the view under the dialog's name, so that the dialog service can show it with its view model.
        /// </summary>
        public static void RegisterDialog<TView, TViewModel>(this IContainerRegistry containerRegistry, string name)
        {
            containerRegistry.Register(typeof(object), typeof(TView), name);
            ViewModelTypes[typeof(TView)] = typeof(TViewModel);
        }

        public static T Resolve<T>(this IContainerProvider containerProvider)
        {
            return (T)containerProvider.Resolve(typeof(T), null);
        }

        /// <summary>
        /// Creates the view registered under the name and sets a new view model of its registered type as its
        /// DataContext.
        /// </summary>
        internal static FrameworkElement ResolveView(this IContainerProvider containerProvider, string name)
        {
            FrameworkElement view = (FrameworkElement)containerProvider.Resolve(typeof(object), name);
            view.DataContext = containerProvider.Resolve(ViewModelTypes[view.GetType()], null);
            return view;
        }
    }
}
