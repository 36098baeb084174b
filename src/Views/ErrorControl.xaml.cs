/*
 * Shows one bit of an error byte as a success or error image. ErrorControl owns its own
 * Byte2ImgConvert and binds its image's Source to its ErrorValue through it. Setting Position
 * picks which bit the converter tests and forces the binding to refresh. Position 0 selects the
 * highest bit 0x80 and Position 7 the lowest bit 0x01, so controls with Positions 0 to 7 can each
 * report one flag of the same byte.
 */
using System;
using System.Windows.Data;
using CydeNex.UI.Util;

namespace CydeNex.UI.Views
{
    public class Byte2ImgConvert : IValueConverter
    {
        /// <summary>
        /// Until SetComb runs the mask is zero, so every value converts to the success image.
        /// </summary>
        private byte mcomb = 0x00;
        public void SetComb(int posi)
        {
            // Negative positions and positions of 8 or more both end at index 0, e.g. SetComb(-1)
            // or SetComb(9) both select 0x80.
            if (posi < 0)
                posi = 0;
            posi = posi < 8 ? posi : 0;
            mcomb = mlist[posi];
        }
        private byte[] mlist = new byte[] { 0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01 };
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int val = System.Convert.ToInt32(value);
            // Worked example: with Position 2 the mask is 0x20, so ErrorValue 0x24 gives 0x20 and
            // shows the error image, while 0x04 gives 0 and shows success.
            if ((val & mcomb) > 0)
            {
                return UtilConfig.Status_Error;
            }
            else
            {
                return UtilConfig.Status_Success;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// ErrorControl.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorControl : System.Windows.Controls.UserControl
    {
        public static readonly System.Windows.DependencyProperty ErrorNameProperty =
            System.Windows.DependencyProperty.Register("ErrorName", typeof(string), typeof(ErrorControl),
            new System.Windows.PropertyMetadata("错误项"));
        /// <summary>
        /// The callback fires only when Position changes from its current value, so a control whose
        /// Position is never set keeps the zero mask.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PositionProperty =
            System.Windows.DependencyProperty.Register("Position", typeof(int), typeof(ErrorControl),
            new System.Windows.PropertyMetadata(-1, new System.Windows.PropertyChangedCallback(PositionPropertyChangedCallback)));
        public static readonly System.Windows.DependencyProperty ErrorValueProperty =
            System.Windows.DependencyProperty.Register("ErrorValue", typeof(byte), typeof(ErrorControl),
            new System.Windows.PropertyMetadata((byte)0x00));
        private Byte2ImgConvert mimgconvert = null;
        public string ErrorName
        {
            get { return (string)this.GetValue(ErrorNameProperty); }
            set { this.SetValue(ErrorNameProperty, value); }
        }
        public int Position
        {
            get { return (int)this.GetValue(PositionProperty); }
            set { this.SetValue(PositionProperty, value); }
        }
        public byte ErrorValue
        {
            get { return (byte)this.GetValue(ErrorValueProperty); }
            set { this.SetValue(ErrorValueProperty, value); }
        }
        /// <summary>
        /// 当位置属性发生变化时调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private static void PositionPropertyChangedCallback(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs arg)
        {
            // The static callback is shared by all instances, so it casts sender to reach the
            // converter of the control whose Position changed.
            if (sender != null && sender is ErrorControl)
            {
                ErrorControl ec = sender as ErrorControl;
                // The image binding is re-evaluated here, so the new mask shows at once.
                ec.mimgconvert.SetComb(ec.Position);
                ec.img_status.GetBindingExpression(System.Windows.Controls.Image.SourceProperty)?.UpdateTarget();
                
            }
        }
        public ErrorControl()
        {
            InitializeComponent();
            // Each control gets its own converter because the mask is per-control state; one
            // shared instance would make every control test the same bit.
            mimgconvert = new Byte2ImgConvert();
            // The binding is built in code so that the converter reference stays in mimgconvert
            // for later SetComb calls.
            this.img_status.SetBinding(System.Windows.Controls.Image.SourceProperty, 
                new System.Windows.Data.Binding("ErrorValue")
                {
                    Mode = BindingMode.OneWay,
                    Source = this,
                    Converter = mimgconvert,
                });
        }
    }
}
