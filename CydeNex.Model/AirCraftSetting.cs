using CydeNex.Model.Enum;

namespace CydeNex.Model
{
    /// <summary>
    /// The settings as edited in the window: each change* method of MainWindow sends one of them, ChangeAirType sends Airtype,
    /// and the upgrade loads the file at FilePath.
    /// </summary>
    public class AirCraftSetting : SettingValues
    {
        private AirTypes _airtype;
        private string _filePath;

        public AirTypes Airtype { get { return _airtype; } set { Set(ref _airtype, value); } }
        public string FilePath { get { return _filePath; } set { Set(ref _filePath, value); } }
    }
}
