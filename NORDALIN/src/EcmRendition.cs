/*
 * Describes a rendition record with references to its instance, definition, version, source and
 * creator, plus its format, file type, collection, size and comment.
 */
using System;

namespace NORDALIN
{
    public class EcmRendition
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public DateTime? DateCreated { get; set; }
        public EcmIdAndType Instance { get; set; }
        public string FileType { get; set; }
        /// <summary>
        /// An int cannot be null, so an absent size stays 0 and cannot be told apart from an empty
        /// file.
        /// </summary>
        public int FileSize { get; set; }
        public string Comment { get; set; }
        public EcmIdAndType Definition { get; set; }
        public EcmIdAndType CreatedBy { get; set; }
        public EcmIdAndType Version { get; set; }
        public EcmIdAndType Source { get; set; }
        public string Format { get; set; }
        public string Collection { get; set; }
        public string RenditionType { get; set; }
    }
}
