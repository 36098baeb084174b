using System.Windows;

public partial class Icons : ResourceDictionary {
}
