/*
 * Code-behind for the settings panel that relays three XAML event handlers to public events for
 * outer code: an air-type change, a change of a setting value, and a double-click on a radio
 * button item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CydeNex.Model.Enum;

namespace CydeNex.UI.Views
{
    /// <summary>
    /// Setting.xaml 的交互逻辑
    /// </summary>
    public partial class Setting : UserControl
    {
        public event EventHandler EChangeAirType;
        public event EventHandler EOnItemDoubleClickChanged;
        public event EventHandler ESettingValueChangeEvent;
        public Setting()
        {
            InitializeComponent();
        }
        //选择气动机类型
        private void ChangeAirType(object sender, RoutedEventArgs e)
        {
            // The null check skips raising the event when nobody has subscribed; sender and args
            // are forwarded unchanged.
            if (this.EChangeAirType != null)
            {
                // BeginInvoke runs subscribers asynchronously on a thread-pool thread, so handlers
                // must go through the Dispatcher before touching UI elements, and this handler
                // returns before they finish.
                this.EChangeAirType.BeginInvoke(sender, e, null, null);
            }
        }

        //参数设置值发生变化
        private void SettingValueChanged(object sender, RoutedEventArgs e)
        {
            if (this.ESettingValueChangeEvent != null)
            {
                this.ESettingValueChangeEvent.BeginInvoke(sender, e, null, null);
            }
        }

        //鼠标双击状态发生变化
        private void OnDoubleClickRadioButtonItem(object sender, MouseButtonEventArgs e)
        {
            if (this.EOnItemDoubleClickChanged != null)
            {
                this.EOnItemDoubleClickChanged.BeginInvoke(sender, e, null, null);
            }
        }
    }
}
