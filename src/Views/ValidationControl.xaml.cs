using OmenFeedback.DPI;
using System.Windows;

namespace OmenFeedback.Views
{
    /// <summary>
    /// Interaction logic for ValidationControl.xaml
    /// </summary>
    public partial class ValidationControl : ScaledDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationControl"/> class.
        /// </summary>
        public ValidationControl()
        {
            InitializeComponent();
            // Hooked after InitializeComponent, so focus is requested each time the control is
            // loaded into the visual tree.
            Loaded += ValidationPopup_Loaded;
        }

        private void ValidationPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Required since after few clicks the input focus cannot be set as such thereby rendering the Validation Pop up useless as 
            // Tab key will never work
            Focus(); // In this case Keyboard.Focus(this); is NOT needed, Without this focus the control does not get key events while it is still on top
        }
    }
}
