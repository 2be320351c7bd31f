// Stand-in for Prism, which the NuGet registry here does not serve: only the members this project calls.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters);
    }

    /// <summary>
    /// Implemented by a view model that takes part in navigation.
    /// </summary>
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    /// <summary>
    /// Implemented by a view model that tells whether its view is kept once navigated away from.
    /// </summary>
    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }

    public class NavigationParameters : ParametersBase
    {
    }

    public class NavigationContext
    {
        public NavigationContext(NavigationParameters parameters)
        {
            Parameters = parameters;
        }

        public NavigationParameters Parameters { get; }
    }

    /// <summary>
    /// Shows a view in each ContentControl that names a region. Only the current view of a region is kept, so a
    /// view is reused only while it is shown.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private static readonly Dictionary<string, ContentControl> _regions = new Dictionary<string, ContentControl>();
        private readonly IContainerProvider _containerProvider;

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager),
            new PropertyMetadata((d, e) => _regions[(string)e.NewValue] = (ContentControl)d));

        public static void SetRegionName(DependencyObject target, string regionName)
        {
            target.SetValue(RegionNameProperty, regionName);
        }

        public RegionManager(IContainerProvider containerProvider)
        {
            _containerProvider = containerProvider;
        }

        /// <summary>
        /// Shows the view registered under source in the region. The current view stays when it is that view and
        /// its view model says it is the navigation target; else the current view model is told it is left, and a
        /// new view with a new view model takes its place.
        /// </summary>
        public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
        {
            ContentControl region = _regions[regionName];
            NavigationContext navigationContext = new NavigationContext(navigationParameters ?? new NavigationParameters());
            FrameworkElement current = region.Content as FrameworkElement;
            INavigationAware currentViewModel = current?.DataContext as INavigationAware;
            if (current?.GetType().Name == source && currentViewModel != null
                && currentViewModel.IsNavigationTarget(navigationContext))
            {
                currentViewModel.OnNavigatedTo(navigationContext);
                return;
            }
            currentViewModel?.OnNavigatedFrom(navigationContext);
            FrameworkElement view = _containerProvider.ResolveView(source);
            region.Content = view;
            (view.DataContext as INavigationAware)?.OnNavigatedTo(navigationContext);
        }
    }
}
