/*
 * Names a link type and carries its link behaviour as a string.
 */
namespace NORDALIN
{
    public class EcmLinkType
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string NumLinkBehaviour { get; set; }
    }
}
