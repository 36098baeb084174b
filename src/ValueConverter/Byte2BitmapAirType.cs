/*
 * One-way converter that turns a device air-type code into its image through
 * UtilConfig.GetAirType.
 */
using System;
using System.Windows.Data;
using CydeNex.UI.Util;

namespace CydeNex.UI.ValueConverter
{
    public class Byte2BitmapAirType : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed byte; an int or any other type fails this unboxing
            // cast.
            byte v = (byte)value;
            return UtilConfig.GetAirType(v);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
