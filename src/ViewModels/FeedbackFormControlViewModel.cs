/*
 * Holds the state of the feedback form and drives its submission: the user's name, email, comment,
 * feedback type and attached files, plus the progress display shown while sending. Setters
 * recompute SendButtonEnabled from all required fields, and attaching or removing files re-runs
 * the count and size checks. Attached files are shown under shortened display names that map back
 * to full paths in _clippedFileNameMapping, and every entry in AttachedFiles must be a key there,
 * since sending and size checking look each one up. Sending checks connectivity, may ask through a
 * dialog about attaching logs, copies the fields into a FeedbackForm and hands it to
 * IFeedbackService, whose status callbacks advance the progress view and finally publish a
 * navigation request.
 */
using Microsoft.Win32;
using OmenFeedback.Constants;
using OmenFeedback.Enums;
using OmenFeedback.Events;
using OmenFeedback.Models;
using OmenFeedback.Services;
using OmenFeedback.Utilities;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Res = OmenFeedback.Properties.Resources;
using FormFileInfo = OmenFeedback.Models.FileInfo;

namespace OmenFeedback.ViewModels
{
    public class FeedbackFormControlViewModel : BindableBase, INavigationAware, IRegionMemberLifetime
    {
        /// <summary>
        /// True only while a real feedback type, anything but selectItem, is chosen; part of the
        /// send-button rule and cleared in OnNavigatedFrom.
        /// </summary>
        private bool feedbackSelected;
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDialogService _dialogService;
        private readonly IFeedbackService _feedbackService;
        private readonly FeedbackForm _feedbackForm;
        private string _name;
        private string _feedback_Title;
        private string _email;
        private string _comment;
        private FeedbackType _selectedFeedbackType;
        private ObservableCollection<FeedbackType> _feedbackTypes;
        private ObservableCollection<string> _attachedFiles;
        private bool _attachLogsChecked;
        private bool _sendButtonEnabled;
        /// <summary>
        /// Starts true because an empty attachment list passes ValidateAttachedFilesLimit.
        /// </summary>
        private bool _doAttachedFilesPassValidation = true;

        /// <summary>
        /// 1024 * 1024 bytes.
        /// </summary>
        private const long NUM_OF_BYTES_IN_A_MEGABYTE = 1048576;

        /// <summary>
        /// 20 MiB, that is 20,971,520 bytes: the most the attached files may add up to.
        /// </summary>
        private readonly long UPLOAD_FILE_SIZE_LIMIT = 20 * NUM_OF_BYTES_IN_A_MEGABYTE;
        /// <summary>
        /// ClipFileName shows names up to this length unchanged when they are not yet taken; longer
        /// ones are shortened.
        /// </summary>
        private readonly int UPLOAD_FILENAME_LENTH_LIMIT = 17;
        /// <summary>
        /// More than 5 files fails validation; Open_FileOk and ClipFileName also derive their loop
        /// caps from this value.
        /// </summary>
        private readonly int UPLOAD_FILE_NUMBER_LIMIT = 5;

        private Visibility _attachLogsVisibility = Visibility.Collapsed;
        private Visibility _processPageVisibility = Visibility.Collapsed;
        private Visibility _collectingLog = Visibility.Collapsed;
        private Visibility _uploadingReport = Visibility.Collapsed;
        private Visibility _reportSubmitted = Visibility.Collapsed;

        /// <summary>
        /// Maps each display name in AttachedFiles to its file info and full path; keys must be
        /// unique, which is why ClipFileName renames clashing names.
        /// </summary>
        private readonly Dictionary<string, FormFileInfo> _clippedFileNameMapping = new Dictionary<string, FormFileInfo>();

        public FeedbackForm FeedbackForm
        {
            get { return _feedbackForm; }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, value);
                UpdateSendButtonStatus();
            }
        }
        public string Feedback_Title
        {
            get { return _feedback_Title; }
            set
            {
                SetProperty(ref _feedback_Title, value);
            }
        }
        public string Email
        {
            get { return _email; }
            set
            {
                SetProperty(ref _email, value);
                UpdateSendButtonStatus();
            }
        }
        public string Comment
        {
            get { return _comment; }
            set
            {
                SetProperty(ref _comment, value);
                UpdateSendButtonStatus();
            }
        }

        public bool DoAttachedFilesPassValidation
        {
            get => _doAttachedFilesPassValidation;
            private set
            {
                // Only a real change recomputes the send button.
                if(SetProperty(ref _doAttachedFilesPassValidation, value))
                {
                    UpdateSendButtonStatus();
                }
            }
        }

        public FeedbackType SelectedFeedbackType
        {
            get { return _selectedFeedbackType; }
            set
            {
                SetProperty(ref _selectedFeedbackType, value);
                // Only a real type counts as a selection, not the selectItem placeholder.
                // OnNavigatedFrom resets the flag.
                feedbackSelected = !value.Equals(FeedbackType.selectItem);
                UpdateSendButtonStatus();
                // Once a real type is picked, the selectItem placeholder is removed from the list,
                // and nothing in this class adds it back.
                if (!value.Equals(FeedbackType.selectItem)
                    && FeedbackTypes.Contains(FeedbackType.selectItem))
                {
                    FeedbackTypes.Remove(FeedbackType.selectItem);
                }

                // Only the issue type offers log attachment; any other type collapses the option,
                // which also clears AttachLogsChecked.
                if (value.Equals(FeedbackType.issue))
                {
                    AttachLogsVisibility = Visibility.Visible;
                }
                else
                {
                    AttachLogsVisibility = Visibility.Collapsed;
                }
            }
        }
        public ObservableCollection<FeedbackType> FeedbackTypes
        {
            get { return _feedbackTypes; }
            set { SetProperty(ref _feedbackTypes, value); }
        }

        public Visibility AttachLogsVisibility
        {
            get { return _attachLogsVisibility; }
            set
            {
                SetProperty(ref _attachLogsVisibility, value);
                // Clearing the flag keeps a hidden checkbox from still attaching logs, since
                // SendFeedback copies AttachLogsChecked as it is.
                if (value.Equals(Visibility.Collapsed))
                {
                    AttachLogsChecked = false;
                }
            }
        }

        public ObservableCollection<string> AttachedFiles
        {
            get { return _attachedFiles; }
            set
            {
                if (SetProperty(ref _attachedFiles, value))
                {
                    ValidateAttachedFilesLimit(_attachedFiles);
                }
            }
        }

        public bool AttachLogsChecked
        {
            get { return _attachLogsChecked; }
            set { SetProperty(ref _attachLogsChecked, value); }
        }
        public bool SendButtonEnabled
        {
            get { return _sendButtonEnabled; }
            set { SetProperty(ref _sendButtonEnabled, value); }
        }

        public Visibility ProcessPageVisibility
        {
            get { return _processPageVisibility; }
            set { SetProperty(ref _processPageVisibility, value); }
        }

        public DelegateCommand SendButtonCommand { get; set; }
        public DelegateCommand AttachFilesCommand { get; set; }
        public DelegateCommand<string> RemoveAttachedFileCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand CheckBoxCheckedCommand { get; set; }
        /// <summary>
        /// KeepAlive false lets Prism remove this view from its region once it is deactivated, so a
        /// later navigation to the form gets a new instance with empty fields.
        /// </summary>
        public bool KeepAlive { get => false; }


        public FeedbackFormControlViewModel(IRegionManager regionManager, IEventAggregator eventAggregator,
            IFeedbackService feedbackService, IDialogService dialogService)
        {
            _dialogService = dialogService;
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _feedbackService = feedbackService;
            // Set through the property, so the empty collection goes through
            // ValidateAttachedFilesLimit, which returns true for it without touching the mapping.
            AttachedFiles = new ObservableCollection<string>();
            _feedbackForm = new FeedbackForm();
            SendButtonCommand = new DelegateCommand(SendButtonExecute);
            AttachFilesCommand = new DelegateCommand(AttachFilesExecute);
            RemoveAttachedFileCommand = new DelegateCommand<string>(RemoveAttachFileExecute);
            CloseCommand = new DelegateCommand(CloseCommandExecute);
            CheckBoxCheckedCommand = new DelegateCommand(CheckBoxCheckedCommandExecute);
            // Comment changes also arrive on the Mediator's event aggregator, not the injected
            // one, and feed HandleCommentUpdated.
            Mediator.Instance.GetEventAggregator().GetEvent<CommentChanged>().Subscribe(HandleCommentUpdated);
            // Builds the list from every FeedbackType value, the selectItem placeholder included,
            // in declaration order.
            FeedbackTypes = new ObservableCollection<FeedbackType>(Enum.GetValues(typeof(FeedbackType)).Cast<FeedbackType>());
        }

        private void HandleCommentUpdated(bool hasComment)
        {
            // The event's flag stands in for the Comment text, so the button can enable from this
            // event even while Comment is still empty.
            UpdateSendButtonStatus(hasComment);
        }

        private void SendButtonExecute()
        {
            // Without a connection nothing is sent; SendNoNetwork goes out on the injected
            // aggregator and the form keeps its data.
            if(!Networking.IsConnectedToInternet()) {
                _eventAggregator.GetEvent<SendNoNetwork>().Publish();
                return;
            }
            Mediator.Instance.GetEventAggregator().GetEvent<SendButtomHit>().Publish();
            if (SelectedFeedbackType.Equals(FeedbackType.issue)
                && !AttachLogsChecked)
            {
                // For an issue sent without logs, the ValidationControl dialog asks first;
                // SendFeedback is its close callback, so sending happens after the dialog closes,
                // with the user's choice applied to AttachLogsChecked before the fields are
                // copied.
                _dialogService.ShowDialog("ValidationControl", null, SendFeedback);
            }
            else
            {
                SendFeedback();
            }
        }

        private void UpdataAttachLogsCheckedStatus(IDialogResult dialogResult = null)
        {
            // With no result or no choice parameter, AttachLogsChecked keeps its current value.
            if (dialogResult != null
                && dialogResult.Parameters.TryGetValue(FeedbackConstants.ValidationDialogChoice, out bool dialogChoice))
            {
                AttachLogsChecked = dialogChoice;
            }
        }

        private void SendFeedback(IDialogResult dialogResult = null)
        {
            UpdataAttachLogsCheckedStatus(dialogResult);
            //navigate to process page and start sending
            ProcessPageVisibility = Visibility.Visible;
            _feedbackForm.Name = _name;
            _feedbackForm.Type = _selectedFeedbackType;
            _feedbackForm.Email = _email;
            _feedbackForm.Comment = _comment;
            // Display names are turned back into full paths here; a name missing from the mapping
            // would throw KeyNotFoundException.
            _feedbackForm.Files = GetFullFileNames(AttachedFiles);
            _feedbackForm.AttachLogs = _attachLogsChecked;
            _feedbackService.SetStack(_feedbackForm.Stack);
            // Progress comes back through FeedbackCallback, once for each status the service
            // reports.
            _feedbackService.SendFeedbackAsync(_feedbackForm, FeedbackCallback);
        }

        private ICollection<string> GetFullFileNames(ObservableCollection<string> attachedFiles)
        {
            ICollection<string> fullFileNames = new Collection<string>();
            foreach (string fileName in attachedFiles)
            {
                // Keeps the order of AttachedFiles, so paths are sent in the order shown.
                fullFileNames.Add(_clippedFileNameMapping[fileName].FullPath);
            }
            return fullFileNames;
        }

        private void FeedbackCallback(FeedbackStatus feedbackStatus)
        {
            // Each progress flag turns visible when the following stage is reported: CollectingLog
            // at UploadingReport, and only when logs are attached; UploadingReport at
            // ReportSubmitted; ReportSubmitted at WaitingUI. Success and Error hide the process
            // page and publish "navToSuccess" or "navToError"; any other status is ignored.
            switch (feedbackStatus)
            {
                case FeedbackStatus.CollectingLog:
                    ReportStatus = FeedbackStatus.CollectingLog;
                    break;
                case FeedbackStatus.UploadingReport:
                    ReportStatus = FeedbackStatus.UploadingReport;
                    if (AttachLogsChecked)
                    {
                        CollectingLog = Visibility.Visible;
                    }
                    break;
                case FeedbackStatus.ReportSubmitted:
                    ReportStatus = FeedbackStatus.ReportSubmitted;
                    UploadingReport = Visibility.Visible;
                    break;
                case FeedbackStatus.WaitingUI:
                    ReportStatus = FeedbackStatus.WaitingUI;
                    ReportSubmitted = Visibility.Visible;
                    break;
                case FeedbackStatus.Success:
                    //navigate to success view
                    _eventAggregator.GetEvent<NavEvent>().Publish("navToSuccess");
                    ProcessPageVisibility = Visibility.Collapsed;
                    break;
                case FeedbackStatus.Error:
                    //navigate to error view 
                    ProcessPageVisibility = Visibility.Collapsed;
                    _eventAggregator.GetEvent<NavEvent>().Publish("navToError");
                    break;
            }
        }

        private FeedbackStatus _reportStatus;
        public FeedbackStatus ReportStatus
        {
            get { return _reportStatus; }
            set
            {
                SetProperty(ref _reportStatus, value);
            }
        }
        public Visibility CollectingLog
        {
            get { return _collectingLog; }
            set
            {
                SetProperty(ref _collectingLog, value);
            }
        }

        public Visibility UploadingReport
        {
            get { return _uploadingReport; }
            set
            {
                SetProperty(ref _uploadingReport, value);
            }
        }

        public Visibility ReportSubmitted
        {
            get { return _reportSubmitted; }
            set { SetProperty(ref _reportSubmitted, value); }
        }

        private bool _isValidEmail;
        /// <summary>
        /// Nothing in this class assigns it; a change recomputes the send button, which requires it
        /// to be true.
        /// </summary>
        public bool IsValidEmail
        {
            get { return _isValidEmail; }
            set
            {
                if(SetProperty(ref _isValidEmail, value))
                {
                    UpdateSendButtonStatus();
                }
            }
        }

        private void UpdateSendButtonStatus(bool hasComment = false)
        {
            // Enabled only when attachments pass validation, Email is non-empty and marked valid,
            // a comment exists (from the flag or the Comment text), Name is non-empty and a real
            // type is selected. Setter calls pass hasComment false: with Name "Ann", a valid
            // Email, type issue and empty Comment, a CommentChanged(true) event enables the
            // button, but editing Name afterwards disables it again until Comment itself has text.
            SendButtonEnabled =
                DoAttachedFilesPassValidation &&
                !string.IsNullOrEmpty(Email) && IsValidEmail &&
                ((hasComment || !string.IsNullOrEmpty(Comment))) &&
                !string.IsNullOrEmpty(Name) &&
                feedbackSelected;
        }

        private void AttachFilesExecute()
        {
            //open file dialog
            OpenFileDialog oFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                RestoreDirectory = true,
                Title = Res.Open,
                Filter = "Images and Videos (*.)|" + FeedbackConstants.ImageAndVideoFileType +
                            "|Images|" + FeedbackConstants.ImageFileType +
                            "|Videos|" + FeedbackConstants.VideoFileType
            };
            // Files are added in the FileOk handler, which runs when the user confirms and before
            // ShowDialog returns; the ShowDialog result itself is not used.
            oFileDialog.FileOk += Open_FileOk;
            oFileDialog.ShowDialog();
        }

        private void RemoveAttachFileExecute(string filepath)
        {
            // The argument is a display name from AttachedFiles, which is also the mapping key, so
            // both entries go together and GetFullFileNames never meets an unmapped name.
            AttachedFiles.Remove(filepath);
            _clippedFileNameMapping.Remove(filepath);
            DoAttachedFilesPassValidation = ValidateAttachedFilesLimit(AttachedFiles);
        }

        private void CheckBoxCheckedCommandExecute()
        {
            if (SelectedFeedbackType.Equals(FeedbackType.issue)
                && !AttachLogsChecked)
            {
                // Same dialog as on send, but its choice, if any, is only written to
                // AttachLogsChecked; nothing is sent.
                _dialogService.ShowDialog("ValidationControl", null, UpdataAttachLogsCheckedStatus);
            }
        }

        private void CloseCommandExecute()
        {
            _eventAggregator.GetEvent<NavEvent>().Publish("navToClose");
        }

        private void Open_FileOk(object sender, CancelEventArgs e)
        {
            OpenFileDialog oFileDialog = sender as OpenFileDialog;
            if (oFileDialog.FileNames.IsNotEmpty())
            {
                foreach (string file in oFileDialog.FileNames.FilterIllegitFiles())
                {
                    // The cap is checked before each add, so the list can reach 8 entries: at 7
                    // the test 7 > 7 fails and an eighth is added, at 8 the loop stops. Anything
                    // over 5 then fails validation and keeps sending disabled until files are
                    // removed.
                    if(AttachedFiles.Count > UPLOAD_FILE_NUMBER_LIMIT + 2)
                    {
                        break;
                    }
                    FormFileInfo formFileInfo = new FormFileInfo(file);
                    // Skips a file whose FormFileInfo is Equal to a value already in the mapping.
                    if(!_clippedFileNameMapping.ContainsValue(formFileInfo))
                    {
                        AttachedFiles.Add(ClipFileName(formFileInfo));
                    }
                }
                // Validated once, after the whole batch.
                DoAttachedFilesPassValidation = ValidateAttachedFilesLimit(AttachedFiles);
            }
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Only non-empty values are applied below; the rest leave the current fields as they
            // are.
            string name = navigationContext.Parameters.GetValue<string>("name");
            string email = navigationContext.Parameters.GetValue<string>("email");
            string stack = navigationContext.Parameters.GetValue<string>("stack");
            string version = navigationContext.Parameters.GetValue<string>("version");
            string feedbackType = navigationContext.Parameters.GetValue<string>("feedbacktype");
            if (!string.IsNullOrEmpty(name))
                Name = name;
            if (!string.IsNullOrEmpty(email))
                Email = email;
            if (!string.IsNullOrEmpty(stack))
                _feedbackService.SetStack(stack);
            if (!string.IsNullOrEmpty(version))
                _feedbackForm.Version = version;
            // Enum.TryParse here is case-sensitive and also accepts numeric strings; assigning
            // SelectedFeedbackType runs its setter, which removes the placeholder, sets log
            // visibility and updates the button.
            if (!string.IsNullOrEmpty(feedbackType)
                && Enum.TryParse(feedbackType, out FeedbackType feedbackTypeEnum))
            {
                _feedbackForm.Type = feedbackTypeEnum;
                SelectedFeedbackType = feedbackTypeEnum;
            }
                
        }
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes Prism reuse this instance for navigation to the view while it
            // is in the region.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Only the selection flag is reset, and SendButtonEnabled is not recalculated until
            // the next setter call.
            feedbackSelected = false;
        }

        private bool ValidateAttachedFilesLimit(ICollection<string> attachedFiles)
        {
            // An empty list passes without touching the file system.
            if(attachedFiles.Count == 0)
            {
                return true;
            }
            else if (attachedFiles.Count > UPLOAD_FILE_NUMBER_LIMIT)
            {
                return false;
            }
            long attachedFilesSize = 0;
            foreach(string fileName in attachedFiles)
            {
                // Sizes are read from disk on each validation, and FileInfo.Length throws
                // FileNotFoundException if a file is gone. Example: files of 8, 8 and 5 MiB total
                // 21 MiB and fail; removing one re-runs this with the rest.
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(_clippedFileNameMapping[fileName].FullPath);
                attachedFilesSize += fileInfo.Length;
            }
            return attachedFilesSize <= UPLOAD_FILE_SIZE_LIMIT;
        }

        /// <summary>
        /// Shortens names longer than 17 characters while keeping the extension, and registers the
        /// result in the mapping. For example, "quarterly_report_final.png" (26 characters, dot at
        /// index 22) has an extension length of 4, so it becomes the first 13 characters,
        /// "quarterly_rep", plus DoubleDot and ".png". A short name already in the mapping, such as
        /// the same name from another folder, takes the same path, so "photo.png" becomes "photo...png".
        /// </summary>
        public string ClipFileName(FormFileInfo fileName)
        {
            string name = fileName.Name;
            if (name.Length <= UPLOAD_FILENAME_LENTH_LIMIT && !_clippedFileNameMapping.ContainsKey(name))
            {
                _clippedFileNameMapping.Add(name, fileName);
                return name;
            }
            int pointIndex = name.LastIndexOf(FeedbackConstants.Dot);
            int fileExtenstionLen = name.Length - pointIndex;
            // Math.Min keeps the whole stem when it already fits: a taken "photo.png" (dot at 5,
            // extension 4) keeps min(5, 13) = 5 characters. The name needs a Dot; without one,
            // pointIndex is -1 and Substring throws.
            string clippedName = name.Substring(0, Math.Min(pointIndex, UPLOAD_FILENAME_LENTH_LIMIT - fileExtenstionLen)) + FeedbackConstants.DoubleDot + name.Substring(pointIndex);
            int loopCounter = 0;
            // Each pass replaces the character before the trailing dots with a counter:
            // "photo...png" becomes "phot1...png", then "phot2...png", and a 9 becomes 10. At most
            // 8 renames are tried; if the last name is still taken, Add below throws
            // ArgumentException.
            while (_clippedFileNameMapping.ContainsKey(clippedName) && loopCounter++ < UPLOAD_FILE_NUMBER_LIMIT + 3)
            {
                int dotInd = clippedName.LastIndexOf(FeedbackConstants.Dot);
                int i = dotInd;
                for (; i > 0 && clippedName[i] == '.'; i--) { }
                char charOfDigit = clippedName[i];
                int digit = char.IsDigit(charOfDigit) ? charOfDigit - '0' + 1 : 1;
                clippedName = clippedName.Substring(0, i) + digit + FeedbackConstants.DoubleDot + clippedName.Substring(dotInd);
            }
            _clippedFileNameMapping.Add(clippedName, fileName);
            return clippedName;
        }
    }
}
