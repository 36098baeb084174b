namespace CydeNex.Service.Utils
{
    /// <summary>
    /// The outcome of an operation: Status true on success, else Message says why.
    /// </summary>
    public class MessageResult
    {
        public bool Status { get; set; }
        public string Message { get; set; }
    }
}
