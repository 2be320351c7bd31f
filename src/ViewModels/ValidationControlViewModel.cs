using System;
using OmenFeedback.Constants;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace OmenFeedback.ViewModels
{
    /// <summary>
    /// The dialog that asks whether to attach logs to an issue. Its answer is ValidationDialogChoice: true to
    /// attach them, false to send without them.
    /// </summary>
    public class ValidationControlViewModel : BindableBase, IDialogAware
    {
        public event Action<IDialogResult> RequestClose;

        public DelegateCommand AttachLogsCommand { get; }
        public DelegateCommand SendWithoutLogsCommand { get; }

        public ValidationControlViewModel()
        {
            AttachLogsCommand = new DelegateCommand(() => Answer(true));
            SendWithoutLogsCommand = new DelegateCommand(() => Answer(false));
        }

        private void Answer(bool attachLogs)
        {
            DialogParameters parameters = new DialogParameters();
            parameters.Add(FeedbackConstants.ValidationDialogChoice, attachLogs);
            RequestClose?.Invoke(new DialogResult(parameters));
        }
    }
}
