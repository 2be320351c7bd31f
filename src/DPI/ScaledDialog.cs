using System.Windows.Controls;

namespace OmenFeedback.DPI
{
    /// <summary>
    /// Base of the module's top-level controls; WPF scales them with the monitor's DPI.
    /// </summary>
    public class ScaledDialog : UserControl
    {
    }
}
