/*
 * Plain settings with no logic: a version, a client id, two string identifiers, and four document
 * groups that share one settings shape for naming, publishing and output folder.
 */
namespace RapidRedact
{
    public class EcmIntegrationConfig
    {
        public int Version { get; set; }
        public string ClientId { get; set; }
        public EcmRedactDocumentConfig Redacted { get; set; }
        public EcmRedactDocumentConfig Audit { get; set; }
        public EcmRedactDocumentConfig Working { get; set; }
        public EcmRedactDocumentConfig Reports { get; set; }
        public string ProcessedOriginals { get; set; }
        public string ProjectDocumentId { get; set; }
    }

    public class EcmRedactDocumentConfig
    {
        public bool CorporateValue { get; set; }
        public bool Publish { get; set; }
        public bool UseFileNamePrefixesSetting { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
        public string VersionReason { get; set; }
        public string OutputFolder { get; set; }
    }
}
