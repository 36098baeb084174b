using System.Windows;

public partial class resources_icons_xaml : ResourceDictionary {
}
