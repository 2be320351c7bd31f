/*
 * Close-only screen for the no-network case: CloseCommand publishes "navToClose" on the shared
 * NavEvent, and the navigation callbacks do nothing, as the class holds no state besides the
 * aggregator.
 */
using OmenFeedback.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace OmenFeedback.ViewModels
{
    public class NoNetworkControlViewModel : BindableBase, INavigationAware
    {
        private readonly IEventAggregator _eventAggregator;
        public DelegateCommand CloseCommand { get; set; }

        public NoNetworkControlViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            CloseCommand = new DelegateCommand(CloseCommandExecute);
        }
        public void CloseCommandExecute()
        {
            _eventAggregator.GetEvent<NavEvent>().Publish("navToClose");
        }


        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets Prism reuse this instance whenever the view is navigated to
            // again.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext) { }

        public void OnNavigatedTo(NavigationContext navigationContext) { }
    }
}
