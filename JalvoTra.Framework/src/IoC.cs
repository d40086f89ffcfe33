namespace JalvoTra.Framework
{
    /// <summary>
    /// Provides inversion of control for the services and controllers.
    /// </summary>
    public class IoC
    {
        /// <summary>
        /// Initializes a new instance of the IoC class
        /// </summary>
        public IoC()
        { }
    }
}
