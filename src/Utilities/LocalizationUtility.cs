using System.Collections;
using System.Globalization;
using System.Windows;
using OmenFeedback.Properties;

namespace OmenFeedback.Utilities
{
    public static class LocalizationUtility
    {
        /// <summary>
        /// Puts every string of the module's resources, in the UI culture, into the application's resources, so
        /// that the views find them as DynamicResource.
        /// </summary>
        public static void LoadLocalizedResourceDictionary()
        {
            foreach (DictionaryEntry entry in Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true))
            {
                string key = (string)entry.Key;
                Application.Current.Resources[key] = Resources.ResourceManager.GetString(key, CultureInfo.CurrentUICulture);
            }
        }
    }
}
