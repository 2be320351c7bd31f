/*
 * Starts a WPF window for the feedback module: it registers the event aggregator, region manager
 * and dialog service as singletons, lets the module add its types and subscriptions, then
 * navigates the module's region to the form with the command line's parameters and runs until the
 * application shuts down. Registration must come before OnInitialized, which resolves the
 * aggregator and the region manager.
 */
using System;
using System.Windows;
using OmenFeedback;
using OmenFeedback.Constants;
using OmenFeedback.Events;
using OmenFeedback.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using Prism.Unity;

namespace Host
{
    /// <summary>
    /// The host's part: it loads the module, shows its control in a window, closes the window on "navToClose"
    /// and opens the form with the command line's key=value arguments.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application application = new Application();
            UnityContainerExtension container = new UnityContainerExtension();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IRegionManager, RegionManager>();
            container.RegisterSingleton<IDialogService, DialogService>();
            OmenFeedbackModule module = new OmenFeedbackModule();
            module.RegisterTypes(container);
            Window window = new Window { Title = "Feedback", Width = 480, SizeToContent = SizeToContent.Height, Content = new OmenFeedbackControl() };
            module.OnInitialized(container);
            // Only "navToClose" is handled here; the module's own subscription reacts to the other
            // navigation strings.
            container.Resolve<IEventAggregator>().GetEvent<NavEvent>().Subscribe(navigation =>
            {
                if (navigation == "navToClose")
                {
                    window.Close();
                }
            });
            NavigationParameters parameters = new NavigationParameters();
            foreach (string argument in args)
            {
                // Splits at the first '=' only: "stack=a=b" gives key "stack" and value "a=b", and
                // "verbose" gives key "verbose" with an empty value; a key given twice makes Add
                // throw.
                string[] pair = argument.Split('=', 2);
                parameters.Add(pair[0], pair.Length > 1 ? pair[1] : string.Empty);
            }
            container.Resolve<IRegionManager>().RequestNavigate(FeedbackConstants.RegionName, nameof(FeedbackFormControl), parameters);
            application.Run(window);
        }
    }
}
