/*
 * Drives view models and the module directly, with no WPF window. The module's navigation is seen
 * through a region manager that records requests, and each view model is read through its
 * properties, commands and events.
 */
using System;
using System.Collections.Generic;
using OmenFeedback.Constants;
using OmenFeedback.Enums;
using OmenFeedback.Events;
using OmenFeedback.ViewModels;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using Prism.Unity;
using Xunit;
using Res = OmenFeedback.Properties.Resources;

namespace OmenFeedback.Tests
{
    public class ViewModelTests
    {
        /// <summary>
        /// Records each request as region, view name and the success flag. With null parameters the
        /// flag prints empty and leaves a trailing space, as in the NoNetworkControl entry below.
        /// </summary>
        private class RecordingRegionManager : IRegionManager
        {
            public List<string> Requests { get; } = new List<string>();

            public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
            {
                Requests.Add($"{regionName} {source} {navigationParameters?.GetValue<bool>(FeedbackFinishViewModel.KEY_IS_SUCCESS)}");
            }
        }

        [Fact]
        public void ModuleNavigatesTheRegionOnNavEventAndSendNoNetwork()
        {
            RecordingRegionManager regionManager = new RecordingRegionManager();
            EventAggregator eventAggregator = new EventAggregator();
            // The real container is used, so the module resolves the recording manager and this
            // aggregator from it. OnInitialized is called without RegisterTypes.
            UnityContainerExtension container = new UnityContainerExtension();
            container.RegisterInstance<IRegionManager>(regionManager);
            container.RegisterInstance<IEventAggregator>(eventAggregator);
            new OmenFeedbackModule().OnInitialized(container);

            // The assertion runs right after publishing, so it relies on handlers running during
            // Publish. Four publishes give three requests: the finish view with true, then with
            // false, then the no-network view without parameters.
            eventAggregator.GetEvent<NavEvent>().Publish("navToSuccess");
            eventAggregator.GetEvent<NavEvent>().Publish("navToError");
            eventAggregator.GetEvent<NavEvent>().Publish("navToClose");
            eventAggregator.GetEvent<SendNoNetwork>().Publish();

            string region = FeedbackConstants.RegionName;
            Assert.Equal(new[] { region + " FeedbackFinishControl True", region + " FeedbackFinishControl False",
                region + " NoNetworkControl " }, regionManager.Requests);
        }

        [Fact]
        public void FinishScreenShowsSuccessErrorAndTheOasisThanks()
        {
            // WPF registers the pack scheme when it starts; nothing starts WPF here.
            UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            FeedbackFinishViewModel viewModel = new FeedbackFinishViewModel(new EventAggregator());
            // Sends the success flag under KEY_IS_SUCCESS, the same key the recording manager
            // reads from the module's requests.
            void NavigateTo(bool isSuccess)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add(FeedbackFinishViewModel.KEY_IS_SUCCESS, isSuccess);
                viewModel.OnNavigatedTo(new NavigationContext(parameters));
            }

            NavigateTo(true);
            // Compares title, message, header color and image path in one tuple, so a mismatch
            // shows all four.
            Assert.Equal((Res.Status_Success, Res.ThankYou, "00d963", FeedbackFinishViewModel.SUCCESS_IMAGE_URI),
                (viewModel.FinishMessageTitle, viewModel.FinishMessage, viewModel.FinishHeaderColor, viewModel.FinishImagePath.OriginalString));
            NavigateTo(false);
            Assert.Equal((Res.Status_Error, Res.Finish_Error, "EC1F2E", FeedbackFinishViewModel.FAILURE_IMAGE_URI),
                (viewModel.FinishMessageTitle, viewModel.FinishMessage, viewModel.FinishHeaderColor, viewModel.FinishImagePath.OriginalString));
            // INIT_TYPE is static and shared with other tests, so it is reset before the assert,
            // which could otherwise fail and leave Oasis set.
            OmenFeedbackModule.INIT_TYPE = InitType.Oasis;
            NavigateTo(true);
            OmenFeedbackModule.INIT_TYPE = InitType.Default;
            Assert.Equal(Res.ThankYou_Oasis, viewModel.FinishMessage);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ValidationDialogAnswersWhetherToAttachLogs(bool attachLogs)
        {
            ValidationControlViewModel viewModel = new ValidationControlViewModel();
            IDialogResult dialogResult = null;
            // The dialog answers only through RequestClose, and the parameters of the result carry
            // the choice.
            viewModel.RequestClose += result => dialogResult = result;

            (attachLogs ? viewModel.AttachLogsCommand : viewModel.SendWithoutLogsCommand).Execute(null);

            // The choice is a bool under ValidationDialogChoice: true for attaching logs and false
            // for sending without them.
            Assert.True(dialogResult.Parameters.TryGetValue(FeedbackConstants.ValidationDialogChoice, out bool choice));
            Assert.Equal(attachLogs, choice);
        }
    }
}
