/*
 * Turns a success flag passed in by navigation into the title, message, header color and icon of
 * the finish screen, and offers a close action. OnNavigatedTo sets IsSuccessView, whose setter
 * calls OnSuccessChanged to fill the four display properties, which the view picks up through
 * change notification. Closing is sent out as the string "navToClose" on the shared NavEvent, so
 * whoever subscribes to that event decides what closing does.
 */
using OmenFeedback.Enums;
using OmenFeedback.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using Res = OmenFeedback.Properties.Resources;

namespace OmenFeedback.ViewModels
{
    public class FeedbackFinishViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Navigation parameter key that OnNavigatedTo reads; the navigating side passes a bool
        /// under this name.
        /// </summary>
        public static readonly string KEY_IS_SUCCESS = "IsSuccess";
        /// <summary>
        /// Pack URIs to images built into the OmenFeedback assembly; OnSuccessChanged parses them
        /// with new Uri(...) as absolute URIs.
        /// </summary>
        public static readonly string SUCCESS_IMAGE_URI =
            "pack://application:,,,/OmenFeedback;component/Resources/Images/icons-success@3x.png";
        public static readonly string FAILURE_IMAGE_URI =
            "pack://application:,,,/OmenFeedback;component/Resources/Images/icon-error@3x.png";

        private readonly IEventAggregator _eventAggregator;
        private bool _isSuccessView;
        private string _finishHeaderColor;
        private string _finishMessageTitle;
        private string _finishMessage;
        private Uri _finishImagePath;

        public DelegateCommand CloseCommand { get; set; }
        public bool IsSuccessView
        {
            get { return _isSuccessView; }
            set
            {
                // OnSuccessChanged runs on every set, even when SetProperty reports no change, so
                // navigating twice with the same flag still refills the display.
                SetProperty(ref _isSuccessView, value);
                OnSuccessChanged();
            }
        }

        public string FinishHeaderColor
        {
            get { return _finishHeaderColor; }
            set { SetProperty(ref _finishHeaderColor, value); }
        }

        public string FinishMessageTitle
        {
            get { return _finishMessageTitle; }
            set { SetProperty(ref _finishMessageTitle, value); }
        }
        public string FinishMessage
        {
            get { return _finishMessage; }
            set { SetProperty(ref _finishMessage, value); }
        }

        public Uri FinishImagePath
        {
            get { return _finishImagePath; }
            set { SetProperty(ref _finishImagePath, value); }
        }

        public FeedbackFinishViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            CloseCommand = new DelegateCommand(CloseCommandExecute);

        }

        public void CloseCommandExecute()
        {
            // The finish page only announces the request; the NavEvent subscriber does the
            // closing.
            _eventAggregator.GetEvent<NavEvent>().Publish("navToClose");
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsSuccessView = navigationContext.Parameters.GetValue<bool>(KEY_IS_SUCCESS);
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext) { }

        private void OnSuccessChanged()
        {
            if (IsSuccessView)
            {
                // The thank-you text depends on the module's static INIT_TYPE, read at the moment
                // the flag is set.
                if (OmenFeedbackModule.INIT_TYPE == InitType.Oasis)
                {
                    FinishMessage = Res.ThankYou_Oasis;
                }
                else
                {
                    FinishMessage = Res.ThankYou;
                }
                // Colors are stored as bare hex digits, without a leading '#'.
                FinishHeaderColor = "00d963";
                FinishMessageTitle = Res.Status_Success;
                FinishImagePath = new Uri(SUCCESS_IMAGE_URI);
            }
            else
            {
                // The failure branch uses one fixed error message whatever INIT_TYPE is.
                FinishHeaderColor = "EC1F2E";
                FinishMessageTitle = Res.Status_Error;                
                FinishMessage = Res.Finish_Error;
                FinishImagePath = new Uri(FAILURE_IMAGE_URI);
            }
        }
    }
}
