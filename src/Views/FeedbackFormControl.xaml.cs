using System.Windows.Controls;
using System.Windows.Input;
using OmenFeedback.Events;
using OmenFeedback.Utilities;
using OmenFeedback.ViewModels;
using Prism.Events;

namespace OmenFeedback.Views
{
    /// <summary>
    /// Interaction logic for FeedbackFormControl.xaml: the parts of the form that its view model leaves to it.
    /// </summary>
    public partial class FeedbackFormControl : UserControl
    {
        private readonly IEventAggregator _eventAggregator = Mediator.Instance.GetEventAggregator();

        public FeedbackFormControl()
        {
            InitializeComponent();
            // The view model publishes SendButtomHit just before it reads Comment.
            _eventAggregator.GetEvent<SendButtomHit>().Subscribe(() => ViewModel.Comment = commentTextBox.Text);
            _eventAggregator.GetEvent<SetFeedbackFormControlFocus>().Subscribe(() => Keyboard.Focus(typeComboBox));
        }

        private FeedbackFormControlViewModel ViewModel
        {
            get { return (FeedbackFormControlViewModel)DataContext; }
        }

        private void Email_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.IsValidEmail = ((TextBox)sender).Text.IsValidEmail();
        }

        private void Comment_TextChanged(object sender, TextChangedEventArgs e)
        {
            _eventAggregator.GetEvent<CommentChanged>().Publish(commentTextBox.Text.Length > 0);
        }
    }
}
