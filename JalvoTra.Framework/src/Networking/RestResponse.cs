namespace JalvoTra.Framework.Networking
{
    /// <summary>
    /// Represents a server response to a rest service call
    /// </summary>
    public class RestResponse
    {
        public Status Status { get; set; }

        public string Message { get; set; }
    }
}
