namespace RapidRedact
{
    /// <summary>
    /// Content Manager integration settings, with one output configuration for each output kind:
    /// redacted, audit, working and reports.
    /// </summary>
    public class ContentManagerIntegrationConfig
    {
        public int Version { get; set; }
        public ContentManagerRedactOutputConfig Redacted { get; set; }
        public ContentManagerRedactOutputConfig Audit { get; set; }
        public ContentManagerRedactOutputConfig Working { get; set; }
        public ContentManagerRedactOutputConfig Reports { get; set; }
        public string ProcessedOriginals { get; set; }
        public string ProjectDocumentId { get; set; }
    }

    /// <summary>
    /// The record type and container for one kind of output record.
    /// </summary>
    public class ContentManagerRedactOutputConfig
    {
        public long DefaultRecordTypeUri { get; set; }
        public string OutputContainer { get; set; }
    }
}
