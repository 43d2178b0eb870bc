/*
 * Defines two record shapes for stored items: a short file record and a fuller document record
 * with dates, ownership, versioning, lock and link details. Both map the JSON key "$etag" onto
 * ETag through a Newtonsoft attribute, and both print as the name followed by the id in
 * parentheses. Related items such as parent, definition and owner are held as id-and-type
 * references, not as nested objects.
 */
using System;
using Newtonsoft.Json;

namespace NORDALIN
{
    public class EcmFile
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public EcmIdAndType Parent { get; set; }
        public EcmIdAndType Definition { get; set; }
        /// <summary>
        /// A C# identifier cannot contain "$", so this attribute lets Newtonsoft read and write the
        /// value under that key.
        /// </summary>
        [JsonProperty(PropertyName = "$etag")]
        public string ETag { get; set; }
        /// <summary>
        /// For Name "Report" and Id "42" this gives "Report (42)"; a null part prints as empty
        /// text.
        /// </summary>
        public override string ToString()
        {
            return $"{Name} ({Id})";
        }
    }
    public class EcmDocument
    {
        public string Id  { get; set; }
        public string Name  { get; set; }
        /// <summary>
        /// These dates are nullable, so an absent date stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? DateCreated  { get; set; }
        public DateTime? DateUpdated  { get; set; }
        public EcmIdAndType CreatedBy  { get; set; }
        public EcmIdAndType UpdatedBy  { get; set; }
        public bool Expanded  { get; set; }
        public EcmIdAndType Definition  { get; set; }
        public EcmIdAndType Instance  { get; set; }
        public EcmIdAndType Owner  { get; set; }
        public EcmIdAndType Parent  { get; set; }
        public bool IsTemplate  { get; set; }
        public string State  { get; set; }
        /// <summary>
        /// Unlike the dates, these ints cannot be null, so an absent value stays 0.
        /// </summary>
        public int FileSize  { get; set; }
        public string Extension  { get; set; }
        public int CurrentVersionNumber  { get; set; }
        public int LinkCount  { get; set; }
        public EcmIdAndType File  { get; set; }
        public EcmIdAndType LatestOpenableVersion  { get; set; }
        public DateTime? DateFileCreated  { get; set; }
        public EcmIdAndType LockedBy  { get; set; }
        [JsonProperty(PropertyName = "$etag")]
        public string ETag { get; set; }
        public override string ToString()
        {
            return $"{Name} ({Id})";
        }
    }
}
