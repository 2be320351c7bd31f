using System.Windows.Controls;

namespace OmenFeedback.Views
{
    /// <summary>
    /// Interaction logic for NoNetworkControl.xaml
    /// </summary>
    public partial class NoNetworkControl : UserControl
    {
        public NoNetworkControl()
        {
            InitializeComponent();
        }
    }
}
