/*
 * Code-behind for a user control whose content is defined entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CydeNex.UI.Views
{
    /// <summary>
    /// Sensitivity.xaml 的交互逻辑
    /// </summary>
    public partial class Sensitivity : UserControl
    {
        public Sensitivity()
        {
            InitializeComponent();
        }
    }
}
