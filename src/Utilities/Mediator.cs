using Prism.Events;

namespace OmenFeedback.Utilities
{
    /// <summary>
    /// The process-wide event aggregator through which the views and the form's view model talk.
    /// </summary>
    public class Mediator
    {
        private readonly IEventAggregator _eventAggregator = new EventAggregator();

        private Mediator()
        {
        }

        public static Mediator Instance { get; } = new Mediator();

        public IEventAggregator GetEventAggregator()
        {
            return _eventAggregator;
        }
    }
}
