using OmenFeedback.Constants;
using OmenFeedback.ViewModels;
using Prism.Services.Dialogs;
using Xunit;

namespace OmenFeedback.Tests
{
    public class ViewModelTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ValidationDialogAnswersWhetherToAttachLogs(bool attachLogs)
        {
            ValidationControlViewModel viewModel = new ValidationControlViewModel();
            IDialogResult dialogResult = null;
            viewModel.RequestClose += result => dialogResult = result;

            (attachLogs ? viewModel.AttachLogsCommand : viewModel.SendWithoutLogsCommand).Execute(null);

            Assert.True(dialogResult.Parameters.TryGetValue(FeedbackConstants.ValidationDialogChoice, out bool choice));
            Assert.Equal(attachLogs, choice);
        }
    }
}
