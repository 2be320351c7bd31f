/*
 * Hosts the feedback dialog. It loads localized resources before the XAML is built and applies the
 * theme; while loaded, it reapplies the theme when Windows accessibility preferences change. The
 * first time a combo box item gets focus, it publishes an event through the shared mediator.
 */
using System.Windows;
using OmenFeedback.DPI;
using OmenFeedback.Utilities;
using Microsoft.Win32;
using System.Reflection;
using OmenFeedback.Events;
using OmenFeedback.ViewModel;
using OmenFeedback.Properties;

namespace OmenFeedback.Views
{
    /// <summary>
    /// Interaction logic for OmenFeedbackControl.xaml
    /// </summary>
    public partial class OmenFeedbackControl : ScaledDialog
    {
        #region Private vars

        private readonly ThemeSelector _themeSelector;
        /// <summary>
        /// Set once and never reset, so the focus event is published at most once per control
        /// instance.
        /// </summary>
        private bool firstTimeComboBoxItem = false;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OmenFeedbackControl"/> class.
        /// </summary>
        public OmenFeedbackControl()
        {
            // Runs before InitializeComponent so the XAML's resource lookups can find the
            // localized entries.
            LocalizationUtility.LoadLocalizedResourceDictionary();
            InitializeComponent();
            _themeSelector = new ThemeSelector();
            _themeSelector.ApplyTheme();
        }

        #region Event Handling
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing first means repeated Loaded events never attach the handler twice.
            SystemEvents.UserPreferenceChanged -= SystemEvents_UserPreferenceChanged;
            SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // SystemEvents is static, so without this the event would keep referencing the control
            // after it unloads.
            SystemEvents.UserPreferenceChanged -= SystemEvents_UserPreferenceChanged;
        }

        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            if (e.Category == UserPreferenceCategory.Accessibility)
            {
                _themeSelector.ApplyTheme();
            }
        }

        private void Control_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is System.Windows.Controls.ComboBoxItem && firstTimeComboBoxItem == false)
            {
                firstTimeComboBoxItem = true;
                Mediator.Instance.GetEventAggregator().GetEvent<SetFeedbackFormControlFocus>().Publish();
            }
        }

        #endregion
    }
}
