/*
 * Translates bound English keys into text from AppResource for AppResource.Culture, either singly
 * or as a list, and maps a localised None back to its key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using PCConfigUtilityView.Resources;

namespace PCConfigUtilityView.UserControls
{
    public class LabelConverter : IValueConverter
    {
        /// <summary>
        /// Convert English String to Local Language
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            culture = AppResource.Culture;
            // With parameter List, the value must be a List<string>. Each item is looked up and
            // kept unchanged when no resource exists for it.
            if (parameter != null && parameter.ToString() == "List")
            {
                return ((List<string>)value).Select(item => AppResource.ResourceManager.GetString(item.ToString(), culture) != null
                                                                ? AppResource.ResourceManager.GetString(item.ToString(), culture)
                                                                : item).ToList();
            }
            // A single value with no matching resource gives null, because
            // ResourceManager.GetString returns null for a missing key.
            return value == null ? null : AppResource.ResourceManager.GetString(value.ToString(), culture);
        }

        /// <summary>
        /// Convert English String to Local Language
        /// </summary>
        /// <returns>
        /// The target value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }
            culture = AppResource.Culture;
            // Only the localised None text is turned back into the key None. Any other value is
            // returned unchanged.
            if (value != null && (string)value == AppResource.ResourceManager.GetString("None", culture))
            {
                return "None";
            }
            return value;
        }

    }
}
