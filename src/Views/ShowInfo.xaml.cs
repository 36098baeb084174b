/*
 * Forwards the refresh button's click to subscribers of EOnClickRefresh; as in Setting, it is
 * raised through BeginInvoke, so subscribers run off the UI thread after the click handler
 * returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CydeNex.UI.Views
{
    /// <summary>
    /// ShowInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ShowInfo : UserControl
    {
        public ShowInfo()
        {
            InitializeComponent();
        }

        public event EventHandler EOnClickRefresh;
        private void OnClickRefresh(object sender, RoutedEventArgs e)
        {
            if (this.EOnClickRefresh != null)
            {
                this.EOnClickRefresh.BeginInvoke(sender, e, null, null);
            }
        }
    }
}
