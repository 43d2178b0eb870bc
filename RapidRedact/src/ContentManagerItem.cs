namespace RapidRedact
{
    /// <summary>
    /// Information about a ContentManager item, sufficient for the UI to allow searching
    /// for the item and commencing redaction.
    /// </summary>
    public class ContentManagerItem
    {
        /// <summary>
        /// The ContentManager URI that can be used to retrieve the document or record.
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// The label of the record, image, or file that this item refers to.
        /// </summary>
        public string RecordNumber { get; set; }

        /// <summary>
        /// The title of the record, image, or file that this item refers to.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The ContentManager version number represented by this item.
        /// </summary>
        public int CurrentVersionNumber { get; set; }
    }
}
