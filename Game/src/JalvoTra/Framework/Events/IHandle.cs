namespace JalvoTra.Framework.Events
{
    /// <summary>
    /// A subscriber of the EventAggregator; it receives the messages of each IHandle&lt;TMessage&gt; it implements.
    /// </summary>
    public interface IHandle
    {
    }

    /// <summary>
    /// allows an implementing class to handle a certain message type
    /// </summary>
    /// <typeparam name="TMessage">The type of message to handle.</typeparam>
    public interface IHandle<TMessage> : IHandle
    {
        /// <summary>
        /// Handles the message.
        /// </summary>
        /// <param name="context">The mesage.</param>
        void Handle(TMessage context);
    }
}
