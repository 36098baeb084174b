/*
 * Runs a window that configures a flight controller over a serial port. It fills the port and baud
 * choices from config.ini and the machine's ports, connects through the DataProcess singleton, and
 * binds the UI to one AirCraft object. Incoming frames arrive as DataProcess events and are copied
 * onto that object by command code. Settings go out as buffers built by DataProcess.getCmdBuffer
 * from values in AirCraft.Children. A firmware upgrade sends 0x06, then a background thread waits
 * on a shared AutoResetEvent, which the 0x86 reply sets, before uploading the file.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using CydeNex.Service.Impl;
using CydeNex.Service.Utils;
using CydeNex.Model;
using CydeNex.Tools;
using CydeNex.Service.Events;
using CydeNex.Service.EventData;
using CydeNex.UI.Util;

namespace CydeNex.UI {
    public partial class MainWindow : MetroWindow {
        /// <summary>
        /// Environment.CurrentDirectory is the working directory, not the executable's folder, so
        /// which config.ini is read and written depends on how the program was started.
        /// </summary>
        private static readonly string sPath = Environment.CurrentDirectory+@"\config.ini"; //获取INI文件路径
        private static IList<string> sComList = null;
        /// <summary>
        /// These strings are the only baud choices offered, and the selected text is passed to
        /// ConnectToDevice unparsed.
        /// </summary>
        private static IList<string> sComBaudRate = new List<string> { "9600", "19200", "38400", "57600", "115200" };

        /// <summary>
        /// SettingValueChanged compares a button's Tag text against these codes, so a XAML Tag must
        /// match exactly; for example, a button tagged "104" sends command 0x09 with
        /// Children.FlyHeight.
        /// </summary>
        private static readonly string TYPE_Sensitivity = "101";
        private static readonly string TYPE_AttitudeSensitivity = "102";
        private static readonly string TYPE_BatteryType = "103";
        private static readonly string TYPE_FlyHeight = "104";
        private static readonly string TYPE_WarningVoltage = "105";
        private static readonly string TYPE_LandingVoltage = "106";
        private static readonly string TYPE_ReturnHeight = "107";
        private static readonly string TYPE_ReturnSpeed = "108";

        /// <summary>
        /// This single instance is the DataContext; the receive handler writes device-reported
        /// values onto it, and the change methods read user-edited values from its Children.
        /// </summary>
        AirCraft _aircraft;
        DataProcess _dataprocess;

        /// <summary>
        /// initDataBind runs first so that _aircraft exists before initService attaches the
        /// handlers that write to it.
        /// </summary>
        public MainWindow() {
            InitializeComponent();
            initDataBind();
            initService();
        }

        /// <summary>
        /// Shared between the receive handler, which calls Set on 0x86, and the upgrade thread,
        /// which calls WaitOne; it starts unsignalled, and a 0x86 that arrives with no waiter stays
        /// signalled until the next WaitOne.
        /// </summary>
        AutoResetEvent wait = new AutoResetEvent(false);


        private void initService() {
            _dataprocess = DataProcess.GetInstance();
            _dataprocess.OnRecivedStandCmd += _dataprocess_OnRecivedStandCmd;
            _dataprocess.OnRecivedUpdateCmd += _dataprocess_OnRecivedUpdateCmd;
        }


        /// <summary>
        /// Raised by DataProcess, so every UI change is marshalled through Dispatcher.Invoke; step
        /// 1 sets the bar's Maximum and start Value, step 2 only advances Value (Max 200 and Value
        /// 50 show a quarter-full bar), steps 3 and 4 only change the label, and any other step is
        /// ignored.
        /// </summary>
        private void _dataprocess_OnRecivedUpdateCmd(object sender, OnRecivedUpdateCmdEventArgs e) {
            Dispatcher.Invoke(new Action(() => {
                if (e.Step == 1) {
                    lab_Update_Status.Content = Application.Current.FindResource("str_upgrade_init");
                    pgb_Update.Maximum = e.Max;
                    pgb_Update.Value = e.Value;
                }else if(e.Step == 2) {
                    lab_Update_Status.Content = Application.Current.FindResource("str_upgrade_senddata");
                    pgb_Update.Value = e.Value;
                } else if (e.Step == 3) {
                    lab_Update_Status.Content = Application.Current.FindResource("str_upgrade_end");
                } else if (e.Step == 4) {
                    lab_Update_Status.Content = Application.Current.FindResource("str_upgrade_ready");
                }
            }));
        }

        /// <summary>
        /// Dispatches on the frame's command byte; each branch type-checks e.Data before casting,
        /// so a payload of the wrong class is dropped silently, and 0x87 or any unlisted code does
        /// nothing.
        /// </summary>
        private void _dataprocess_OnRecivedStandCmd(object sender, OnRecivedStandCmdEventArgs e) {
            switch (e.Data.Cmd) {
                case 0x80:
                    if (e.Data is CydeNexInfoData) {
                        CydeNexInfoData data = (CydeNexInfoData)e.Data;

                        _aircraft.Pitch = data.Pitch;
                        _aircraft.Roll = data.Roll;
                        _aircraft.Yaw = data.Yaw;
                        _aircraft.Ch1 = data.Ch1;
                        _aircraft.Ch2 = data.Ch2;
                        _aircraft.Ch3 = data.Ch3;
                        _aircraft.Ch4 = data.Ch4;
                        _aircraft.Ch5 = data.Ch5;
                        _aircraft.Ch6 = data.Ch6;
                        _aircraft.Ch7 = data.Ch7;
                        _aircraft.Ch8 = data.Ch8;
                        _aircraft.Alt = data.Alt;
                        _aircraft.Lat = data.Lat;
                        _aircraft.Lng = data.Lng;
                        _aircraft.Num = data.Num;
                        _aircraft.Voltage = ((float)data.Voltage) ;
                        _aircraft.FlyStatus = data.FlyStatus;
                    }
                    break;
                case 0x85:
                    if (e.Data is CydeNexTypeData) {
                        CydeNexTypeData data = (CydeNexTypeData)e.Data;
                        // Values are written both to the top-level properties and to Children, so
                        // the edit fields start from what the device reported; AirType is copied
                        // only to the top level.
                        _aircraft.Sensitivity = data.Sensitivity;
                        _aircraft.AttitudeSensitivity = data.AttitudeSensitivity;
                        _aircraft.AirType = data.AirType;
                        _aircraft.BatteryType = data.BatteryType;
                        _aircraft.FlyHeight = data.FlyHeight;
                        _aircraft.WarningVoltage = data.WarningVoltage;
                        _aircraft.LandingVoltage = data.LandingVoltage;
                        _aircraft.ReturnHeight = data.ReturnHeight;
                        _aircraft.ReturnSpeed = data.ReturnSpeed;

                        _aircraft.Children.Sensitivity = data.Sensitivity;
                        _aircraft.Children.AttitudeSensitivity = data.AttitudeSensitivity;
                        _aircraft.Children.BatteryType = data.BatteryType;
                        _aircraft.Children.FlyHeight = data.FlyHeight;
                        _aircraft.Children.WarningVoltage = data.WarningVoltage;
                        _aircraft.Children.LandingVoltage = data.LandingVoltage;
                        _aircraft.Children.ReturnHeight = data.ReturnHeight;
                        _aircraft.Children.ReturnSpeed = data.ReturnSpeed;
                    }
                    break;
                case 0x86:
                    Console.WriteLine("-------Device ready to load");
                    // Releases exactly one thread blocked in OnClickUpgrade.
                    wait.Set();
                    break;
                case 0x87:
                    break;
                case 0x8F:
                    if (e.Data is CydeNexStandData) {
                        CydeNexStandData data = (CydeNexStandData)e.Data;
                        // Maps the first four payload bytes to Error01 to Error04; a payload
                        // shorter than four bytes throws IndexOutOfRangeException here.
                        _aircraft.Error01 = data.Data[0];
                        _aircraft.Error02 = data.Data[1];
                        _aircraft.Error03 = data.Data[2];
                        _aircraft.Error04 = data.Data[3];
                    }
                    break;
            }
        }


        private void initDataBind() {
            ////读配置文件串口的设置
            string def_com = INIOperation.INIGetStringValue(sPath, "setting", "com", "com3").ToUpper();
            string def_baud = INIOperation.INIGetStringValue(sPath, "setting", "baud", "57600");

            //获得计算机中可以做串行端口通信的串行端口名称，复制到定位判断中的一个窗体数组变量中
            sComList = SerialPort.GetPortNames();

            cbx_comName.ItemsSource = sComList;
            // The saved port is preselected only if it still exists; otherwise the box stays
            // empty, and OnClickConnectToDevice does nothing until a port is chosen.
            if (sComList.Contains(def_com)) cbx_comName.SelectedItem = def_com;
            cbx_comBaudRate.ItemsSource = sComBaudRate;
            if (def_baud.Contains(def_baud)) cbx_comBaudRate.SelectedItem = def_baud;


            _aircraft = new AirCraft();

            this.DataContext = _aircraft;
        }



        private void OnShowConnectFlyout(object sender, RoutedEventArgs e) {
            this.ToggleFlyout(0);
        }

        /// <summary>
        /// Index 0 is the flyout that OnShowConnectFlyout and a successful connect toggle; if the
        /// item there is not a Flyout, the as-cast yields null and nothing happens, but an index
        /// past the end throws.
        /// </summary>
        private void ToggleFlyout(int index) {
            var flyout = this.Flyouts.Items[index] as Flyout;
            if (flyout == null) {
                return;
            }

            flyout.IsOpen = !flyout.IsOpen;
        }

        private void OnClickDisConnectToDevice(object sender, RoutedEventArgs e) {
            _dataprocess.DisConnectDevice();
            comConnectedChange(false);
        }
        /// <summary>
        /// Nothing happens unless both trimmed texts are non-empty.
        /// </summary>
        private void OnClickConnectToDevice(object sender, RoutedEventArgs e) {
            string baudrate = cbx_comBaudRate.Text.Trim();
            string comname = cbx_comName.Text.Trim();

            if (baudrate != "" && comname != "") {

                ////写配置文件串口的设置
                INIOperation.INIWriteValue(sPath, "setting", "com", comname);
                // The choice is saved before the connect attempt, so a failed attempt still
                // becomes the default at the next start.
                INIOperation.INIWriteValue(sPath, "setting", "baud", baudrate);

                // On failure it returns with the flyout open and the status unchanged; on success
                // the window sends 0x05, the same request used by refresh and by selecting tab 0.
                if (!_dataprocess.ConnectToDevice(comname, baudrate)) return;
                ToggleFlyout(0);
                string connectedSuccessText = Application.Current.FindResource("str_com_success").ToString();
                // The success message and the connected state are shown only once the port is open.
                MessageBox.Show(connectedSuccessText);
                this.comConnectedChange(true);

                //发送一次读数据请求
                byte[] buffer1 = DataProcess.getCmdBuffer(0x05);
                _dataprocess.SendData(buffer1, 0, buffer1.Length);
            }
        }

        /// <summary>
        /// Keeps Connect and Disconnect mutually exclusive, so only one of them is enabled at a
        /// time.
        /// </summary>
        private void comConnectedChange(bool isconnected) {
            if (isconnected) {
                Img_ConnectStatus.Source = UtilConfig.Status_Success;
                lab_ConnectStatus.Content = Application.Current.FindResource("str_connected");
                btn_Connect.IsEnabled = false;
                btn_DisConnect.IsEnabled = true;
            } else {
                Img_ConnectStatus.Source = UtilConfig.Status_Error;
                lab_ConnectStatus.Content = Application.Current.FindResource("str_disconnected");
                btn_Connect.IsEnabled = true;
                btn_DisConnect.IsEnabled = false;
            }
        }

        /// <summary>
        /// Called on the UI thread, so the first Invoke runs at once; 0x06 is sent before the
        /// thread starts, and the auto-reset event keeps an early 0x86 until WaitOne consumes it.
        /// </summary>
        private void OnClickUpgrade(object sender, EventArgs e) {

            this.Dispatcher.Invoke(new Action(() => {
                //更改按钮状态
                ((Button)sender).IsEnabled = false;
            }));

            //发送升级请求
            byte[] buffer = DataProcess.getCmdBuffer(0x06);
            _dataprocess.SendData(buffer, 0, buffer.Length);
            Console.WriteLine("Send 0x06 Cmd!");

            //等待machine ready
            Thread newthead = new Thread(() => {
                // Blocks until the device answers the 0x06 upgrade request with 0x86, which sets
                // this event. If 0x86 never arrives, this thread waits until the window closes,
                // which ends it, and the upgrade button stays disabled. Because the event is
                // auto-reset, each 0x86 releases exactly one waiter.
                wait.WaitOne();
                // A fixed 3000 ms delay after the ready reply, before normal frame processing is
                // paused.
                Thread.Sleep(3000);
                _dataprocess.PauseStandWork();

                // This single raw byte is sent without getCmdBuffer framing, after stand work is
                // paused.
                byte[] buffer1 = { 0x31 };
                _dataprocess.SendData(buffer1, 0, 1);

                //开始发送----------
                Console.WriteLine("******begin******");
                // Uploads the file at Children.FilePath; result.Status chooses the branch, and on
                // failure result.Message is appended to the localized error text.
                MessageResult result = _dataprocess.YmodemUploadFile(_aircraft.Children.FilePath);

                if (result.Status) {
                    MessageBox.Show(Application.Current.FindResource("str_upgrade_success").ToString());
                    //通知设备进入运行态
                    byte[] buffer2 = { 0x34 };
                    _dataprocess.SendData(buffer2, 0, 1);
                } else {
                    MessageBox.Show(Application.Current.FindResource("str_error_info").ToString()+result.Message);
                }

                // Runs after both branches, so normal processing resumes whether or not the upload
                // succeeded.
                _dataprocess.ResumeStandWork();
                // The button captured from sender is re-enabled through the Dispatcher, because
                // this code runs on the worker thread.
                this.Dispatcher.Invoke(new Action(() => {
                    //更改按钮状态
                    ((Button)sender).IsEnabled = true;
                }));

            });
            // As a background thread, it cannot keep the process alive while it is blocked in
            // WaitOne.
            newthead.IsBackground = true;
            newthead.Start();
        }

        private void ChangeAirType(object sender, EventArgs e) {
            // The value is cast to byte, so in the default unchecked context anything above 255
            // keeps only its low 8 bits (258 becomes 2).
            byte[] buffer = DataProcess.getCmdBuffer(0x04,(byte)_aircraft.Children.Airtype);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Each change method pairs one command code with one Children value: 0x01 to 0x04 here and
        /// below, and 0x09 to 0x0D further down.
        /// </summary>
        private void changeAttitudeSensitivity() {
            byte[] buffer = DataProcess.getCmdBuffer(0x02, _aircraft.Children.AttitudeSensitivity);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        private void changeBatteryType() {
            byte[] buffer = DataProcess.getCmdBuffer(0x03, _aircraft.Children.BatteryType);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        //修改灵敏度
        private void changeSensitivity() {
            byte[] buffer = DataProcess.getCmdBuffer(0x01, _aircraft.Children.Sensitivity);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Sends the same argument-less 0x05 request as a successful connect.
        /// </summary>
        private void OnClickRefresh(object sender, EventArgs e) {
            byte[] buffer = DataProcess.getCmdBuffer(0x05);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Disposes the shared DataProcess instance when the window closes.
        /// </summary>
        private void WindowClose(object sender, EventArgs e) {
            _dataprocess.Dispose();
        }

        private void TabSelectionChanged(object sender, SelectionChangedEventArgs e) {
            // SelectionChanged bubbles up from nested selectors such as the port combo boxes,
            // whose e.Source is not a TabControl, so those events fail the cast and are ignored.
            TabControl tabControl = e.Source as TabControl;
            if (tabControl != null) {
                if (tabControl.SelectedIndex == 0) {//如果选择运行状态
                    byte[] buffer = DataProcess.getCmdBuffer(0x05);
                    _dataprocess.SendData(buffer, 0, buffer.Length);
                }
            }    
        }

        /// <summary>
        /// The Tag is read through Dispatcher.Invoke, and a null Tag throws on ToString; a Tag that
        /// matches no TYPE_ code sends nothing.
        /// </summary>
        private void SettingValueChanged(object sender, EventArgs e) {
            string value = "";

            Dispatcher.Invoke(new Action(() => {
                Button btn = (Button)sender;
                value = btn.Tag.ToString();
            }));

            if (value.Equals(TYPE_Sensitivity)) {
                changeSensitivity();
            }else if (value.Equals(TYPE_AttitudeSensitivity)) {
                changeAttitudeSensitivity();
            }else if (value.Equals(TYPE_BatteryType)) {
                changeBatteryType();
            }else if (value.Equals(TYPE_FlyHeight)) {
                changeFlyHeight();
            }else if (value.Equals(TYPE_WarningVoltage)) {
                changeWarningVoltage();
            }else if (value.Equals(TYPE_LandingVoltage)) {
                changeLandingVoltage();
            }else if (value.Equals(TYPE_ReturnHeight)) {
                changeReturnHeight();
            }else if (value.Equals(TYPE_ReturnSpeed)) {
                changeReturnSpeed();
            }
        }

        //修改回航高度
        private void changeReturnHeight() {
            // Sends command 0x0C with Children.ReturnHeight; the Children values are refreshed by
            // each 0x85 frame.
            byte[] buffer = DataProcess.getCmdBuffer(0x0C, _aircraft.Children.ReturnHeight);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        //修改回航速度
        private void changeReturnSpeed() {
            byte[] buffer = DataProcess.getCmdBuffer(0x0D, _aircraft.Children.ReturnSpeed);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        //修改预警电压
        private void changeWarningVoltage() {
            // Sends command 0x0A with the user-edited Children.WarningVoltage, not the last value
            // the device reported.
            byte[] buffer = DataProcess.getCmdBuffer(0x0A, _aircraft.Children.WarningVoltage);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        //修改降落电压
        private void changeLandingVoltage() {
            byte[] buffer = DataProcess.getCmdBuffer(0x0B, _aircraft.Children.LandingVoltage);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }

        //修改飞行高度
        private void changeFlyHeight() {
            byte[] buffer = DataProcess.getCmdBuffer(0x09, _aircraft.Children.FlyHeight);
            _dataprocess.SendData(buffer, 0, buffer.Length);
        }
    }
}
