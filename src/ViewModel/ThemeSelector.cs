using System.Windows;
using System.Windows.Media;

namespace OmenFeedback.ViewModel
{
    /// <summary>
    /// Puts the module's brushes, BackgroundBrush and ForegroundBrush, into the application's resources: the
    /// system colours in high contrast, the module's dark colours otherwise.
    /// </summary>
    public class ThemeSelector
    {
        public void ApplyTheme()
        {
            bool highContrast = SystemParameters.HighContrast;
            Application.Current.Resources["BackgroundBrush"] =
                highContrast ? SystemColors.WindowBrush : new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E));
            Application.Current.Resources["ForegroundBrush"] =
                highContrast ? SystemColors.WindowTextBrush : Brushes.White;
        }
    }
}
