using System;
using CydeNex.Service.EventData;

namespace CydeNex.Service.Events
{
    /// <summary>
    /// One frame from the controller, as the data object of its command.
    /// </summary>
    public class OnRecivedStandCmdEventArgs : EventArgs
    {
        public CydeNexStandData Data { get; set; }
    }
}
