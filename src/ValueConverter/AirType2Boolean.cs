/*
 * Lets each of a group of controls, such as radio buttons, bind a boolean to one AirTypes value
 * chosen by its converter parameter.
 */
using System;
using System.Windows.Data;
using CydeNex.Model.Enum;
using CydeNex.AirControl;

namespace CydeNex.UI.ValueConverter
{
    public class AirType2Boolean : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            AirTypes type = (AirTypes)value;
            // The parameter must be convertible to int; e.g. a value whose integer is 3 with
            // parameter "3" gives true.
            return (int)type == System.Convert.ToInt32(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unchecking yields null, and checking yields the AirTypes value whose integer equals
            // the parameter.
            bool res = (bool)value;
            if (!res)
                return null;
            else
                return (AirTypes)System.Convert.ToInt32(parameter);
        }
    }
}
