using System;
using System.Collections.Generic;

namespace NORDALIN
{
    /// <summary>
    /// A local file to upload as a new document in a folder.
    /// </summary>
    public class EcmUploadDocumentParams
    {
        public EcmUploadDocumentParams(string folderId, string filePath)
        {
            FolderId = folderId;
            FilePath = filePath;
        }

        public string FolderId { get; }
        public string FilePath { get; }
        public string Name { get; set; }
        public string DefinitionId { get; set; }
        public bool CorporateValue { get; set; }
        public bool Publish { get; set; }
    }

    /// <summary>
    /// Links an uploaded document to an existing one as part of the same batch item.
    /// </summary>
    public class EcmBatchLinkParams
    {
        public EcmBatchLinkParams(string linkToDocumentId, string linkTypeId, bool system)
        {
            LinkToDocumentId = linkToDocumentId;
            LinkTypeId = linkTypeId;
            System = system;
        }

        public string LinkToDocumentId { get; }
        public string LinkTypeId { get; }
        public bool System { get; }
    }

    public class EcmBatchUploadParams
    {
        public List<Tuple<EcmUploadDocumentParams, EcmBatchLinkParams>> BatchItems { get; } =
            new List<Tuple<EcmUploadDocumentParams, EcmBatchLinkParams>>();
    }

    /// <summary>
    /// Outcome of one batch item; a failed item carries its exception instead of throwing.
    /// </summary>
    public class EcmBatchUploadResult
    {
        public bool Succeeded { get; set; }
        public Exception Exception { get; set; }
        public string NewDocumentId { get; set; }
    }

    public class EcmLinkParams
    {
        public string TargetId { get; set; }
        public string LinkTypeId { get; set; }
        public string Note { get; set; }
    }

    /// <summary>
    /// The file that becomes the content of a draft version when it is released.
    /// </summary>
    public class EcmReleaseDocumentVersionParams
    {
        public EcmReleaseDocumentVersionParams(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
        public bool CorporateValue { get; set; }
        public bool Publish { get; set; }
    }
}
