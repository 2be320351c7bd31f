/*
 * Registers the feedback service, the three screens and the validation dialog with the container,
 * then subscribes to the module's events so that the region switches screens: success or error
 * leads to the finish screen, and a send without network leads to the no-network notice.
 * RegisterTypes must run before OnInitialized, and the container must already hold an event
 * aggregator and a region manager.
 */
using OmenFeedback.Constants;
using OmenFeedback.Enums;
using OmenFeedback.Events;
using OmenFeedback.Services;
using OmenFeedback.ViewModels;
using OmenFeedback.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace OmenFeedback
{
    /// <summary>
    /// The module that the host loads: it registers the screens and moves the region between them. The host
    /// handles NavEvent "navToClose" itself.
    /// </summary>
    public class OmenFeedbackModule : IModule
    {
        /// <summary>
        /// How the host started the module; it sets this before showing the control.
        /// </summary>
        public static InitType INIT_TYPE;

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IFeedbackService, FeedbackService>();
            // Each screen is registered under its class name, which is the name that
            // RequestNavigate uses below and in the host.
            containerRegistry.RegisterForNavigation<FeedbackFormControl, FeedbackFormControlViewModel>();
            containerRegistry.RegisterForNavigation<FeedbackFinishControl, FeedbackFinishViewModel>();
            containerRegistry.RegisterForNavigation<NoNetworkControl, NoNetworkControlViewModel>();
            containerRegistry.RegisterDialog<ValidationControl, ValidationControlViewModel>("ValidationControl");
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            IRegionManager regionManager = containerProvider.Resolve<IRegionManager>();
            IEventAggregator eventAggregator = containerProvider.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<NavEvent>().Subscribe(navigation =>
            {
                // Any other string, "navToClose" included, is ignored here; for "navToError" the
                // finish screen gets KEY_IS_SUCCESS false.
                if (navigation == "navToSuccess" || navigation == "navToError")
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add(FeedbackFinishViewModel.KEY_IS_SUCCESS, navigation == "navToSuccess");
                    regionManager.RequestNavigate(FeedbackConstants.RegionName, nameof(FeedbackFinishControl), parameters);
                }
            });
            eventAggregator.GetEvent<SendNoNetwork>().Subscribe(
                () => regionManager.RequestNavigate(FeedbackConstants.RegionName, nameof(NoNetworkControl), null));
        }
    }
}
