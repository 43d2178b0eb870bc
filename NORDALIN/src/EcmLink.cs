/*
 * Describes a link from a source to a target, each with an optional version reference, plus its
 * link type and a note.
 */
namespace NORDALIN
{
    public class EcmLink
    {
        public string Id { get; set; }
        public EcmIdAndType Target { get; set; }
        public EcmIdAndType Source { get; set; }
        public EcmIdAndType TargetVersion { get; set; }
        public EcmIdAndType SourceVersion { get; set; }
        public EcmLinkType LinkType { get; set; }
        public string Note { get; set; }
    }
}
