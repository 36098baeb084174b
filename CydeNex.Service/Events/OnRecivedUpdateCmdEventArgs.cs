using System;

namespace CydeNex.Service.Events
{
    /// <summary>
    /// Upload progress: Step 1 block 0 accepted (Max blocks to send), 2 a data block accepted (Value blocks done), 3 end of file accepted, 4 done.
    /// </summary>
    public class OnRecivedUpdateCmdEventArgs : EventArgs
    {
        public int Step { get; set; }
        public int Max { get; set; }
        public int Value { get; set; }
    }
}
