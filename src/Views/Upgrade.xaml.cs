/*
 * Lets the user pick a firmware .bin file into the path text box and passes the upgrade button's
 * click on to subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CydeNex.UI.Views
{
    /// <summary>
    /// Upgrade.xaml 的交互逻辑
    /// </summary>
    public partial class Upgrade : UserControl
    {
        /// <summary>
        /// The filter string pairs a display label with the *.bin pattern, separated by a pipe.
        /// </summary>
        private const string FILETYPE = "固件文件(*.bin)|*.bin";
        public Upgrade()
        {
            InitializeComponent();
        }

        private void selectFilePath(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog of = new Microsoft.Win32.OpenFileDialog();
            of.RestoreDirectory = true;
            of.Filter = FILETYPE;
            // The result of ShowDialog is not checked; a cancelled dialog leaves FileName empty,
            // so the check below keeps the previous path.
            of.ShowDialog();
            if (!string.IsNullOrEmpty(of.FileName))
            {
                this.txt_path.Text = of.FileName.Trim();
            }
        }
        public event EventHandler UpgradeButtonClick;
        private void upgradeClick(object sender, RoutedEventArgs e)
        {
            if (this.UpgradeButtonClick != null)
            {
                // Raised asynchronously like the other views' events, so subscribers must marshal
                // back to the UI thread before using controls.
                this.UpgradeButtonClick.BeginInvoke(sender, e, null, null);
            }
        }
    }
}
