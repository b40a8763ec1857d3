namespace ViewModels.Messages
{
    /// <summary>
    /// Message sent when elements of a collection  are reordered.
    /// </summary>
    /// <remarks>
    /// Sent by collection viewmodels like pre-tensioned or positioned bar types, for example a
    /// <see cref="ViewModels.ObservableModels.Cage.PositionedBarTypeCollectionViewModel"/>, when their items are reordered.
    /// </remarks>
    public class ReorderCollectionMessage
    {
        /// <summary>
        /// Initializes a new instance of the ReorderCollectionMessage class.
        /// </summary>
        public ReorderCollectionMessage() { }
    }
}
