using System.Windows.Controls;

namespace OmenFeedback.Views
{
    /// <summary>
    /// Interaction logic for FeedbackFinishControl.xaml
    /// </summary>
    public partial class FeedbackFinishControl : UserControl
    {
        public FeedbackFinishControl()
        {
            InitializeComponent();
        }
    }
}
