/*
 * Holds the application's shared status and air-type images as static BitmapImage instances loaded
 * from pack URIs in the application's resources, and maps a device byte code to one of the
 * air-type images. The converters in the value-converter and view code read these fields. Every
 * binding that shows the same status or air type therefore receives the same image instance rather
 * than loading a new one.
 */
using System;
using System.Windows.Media.Imaging;

namespace CydeNex.UI.Util
{
    public static class UtilConfig
    {
        /// <summary>
        /// Status_Success and Status_Error are the two images Byte2ImgConvert chooses between when
        /// it tests a single error bit.
        /// </summary>
        public static BitmapImage Status_Success = new BitmapImage(new Uri("pack://application:,,,/Resources/Status/Status_1.png"));
        public static BitmapImage Status_Error = new BitmapImage(new Uri("pack://application:,,,/Resources/Status/Status_3.png"));


        /// <summary>
        /// The eleven AirType images are selected by the codes 0x01 to 0x0B in GetAirType.
        /// </summary>
        public static BitmapImage AirType_01 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/01.png"));
        public static BitmapImage AirType_02 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/02.png"));
        public static BitmapImage AirType_03 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/03.png"));
        public static BitmapImage AirType_04 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/04.png"));
        public static BitmapImage AirType_05 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/05.png"));
        public static BitmapImage AirType_06 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/06.png"));
        public static BitmapImage AirType_07 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/07.png"));
        public static BitmapImage AirType_08 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/08.png"));
        public static BitmapImage AirType_09 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/09.png"));
        public static BitmapImage AirType_10 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/10.png"));
        public static BitmapImage AirType_11 = new BitmapImage(new Uri("pack://application:,,,/Resources/AirType/11.png"));
        /// <summary>
        /// Checks the codes in order and returns the image whose number matches, e.g. index 0x0A
        /// returns AirType_10 and 0x0B returns AirType_11.
        /// </summary>
        public static BitmapImage GetAirType(byte index)
        {
            if (index == 0x01)
            {
                return AirType_01;
            }
            else if (index == 0x02)
            {
                return AirType_02;
            }
            else if (index == 0x03)
            {
                return AirType_03;
            }
            else if (index == 0x04)
            {
                return AirType_04;
            }
            else if (index == 0x05)
            {
                return AirType_05;
            }
            else if (index == 0x06)
            {
                return AirType_06;
            }
            else if (index == 0x07)
            {
                return AirType_07;
            }
            else if (index == 0x08)
            {
                return AirType_08;
            }
            else if (index == 0x09)
            {
                return AirType_09;
            }
            else if (index == 0x0A)
            {
                return AirType_10;
            }
            else if (index == 0x0B)
            {
                return AirType_11;
            }
            else
            {
                // Any code outside 0x01 to 0x0B, including 0x00 and 0xFF, falls back to
                // AirType_01, so callers never receive null.
                return AirType_01;
            }
        }
    }
}
