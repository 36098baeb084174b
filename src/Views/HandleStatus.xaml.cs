/*
 * Displays a handle's state with four sliders and a Handle element taken from its XAML, and
 * exposes two signed byte values for binding. The constructor copies the named elements into
 * public fields so outside code can drive them directly. Those fields stay null until
 * InitializeComponent has run, so they can only be used once the control has been constructed.
 */
using System.Windows;
using System.Windows.Controls;
using CydeNex.AirControl;

namespace CydeNex.UI.Views
{
    /// <summary>
    /// HandleStatus.xaml 的交互逻辑
    /// </summary>
    public partial class HandleStatus : UserControl
    {
        public Slider sl_Top;
        public Slider sl_Bottom;
        public Slider sl_Left;
        public Slider sl_Right;
        public Handle hd_handler;
        /// <summary>
        /// Signed byte range is -128 to 127, with a default of 0; onVValueChanged is registered as
        /// its change callback.
        /// </summary>
        public static readonly DependencyProperty VerticalValueProperty =
            DependencyProperty.Register("VerticalValue", typeof(sbyte), typeof(HandleStatus), 
            new PropertyMetadata((sbyte)0x00, onVValueChanged));
        public static readonly DependencyProperty HorzontalValueProperty =
            DependencyProperty.Register("HorzontalValue", typeof(sbyte), typeof(HandleStatus),
            new PropertyMetadata((sbyte)0x00, onHValueChanged));
        public sbyte VerticalValue
        {
            get { return (sbyte)this.GetValue(VerticalValueProperty); }
            set { this.SetValue(VerticalValueProperty, value); }
        }
        public sbyte HorzontalValue
        {
            get { return (sbyte)this.GetValue(HorzontalValueProperty); }
            set { this.SetValue(HorzontalValueProperty, value); }
        }        
        public HandleStatus()
        {
            InitializeComponent();
            // Each field pairs with the XAML element of the same direction, e.g. sl_Top refers to
            // the slider named Top.
            sl_Top = Top;
            sl_Right = Right;
            sl_Bottom = Bottom;
            sl_Left = Left;
            hd_handler = Handler;
        }

        private static void onVValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void onHValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
