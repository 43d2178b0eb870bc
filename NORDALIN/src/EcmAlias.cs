/*
 * Holds an alias's own id and name plus a reference to its original item.
 */
namespace NORDALIN
{
    public class EcmAlias
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public EcmIdAndType Original { get; set; }
    }
}
