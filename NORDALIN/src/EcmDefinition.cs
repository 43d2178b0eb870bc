namespace NORDALIN
{
    /// <summary>
    /// A document definition; InternalName tells what kind of document it defines.
    /// </summary>
    public class EcmDefinition
    {
        public string Id { get; set; }
        public string InternalName { get; set; }
    }

    /// <summary>
    /// A catalogue field, known to callers by its internal name.
    /// </summary>
    public class EcmField
    {
        public string InternalName { get; set; }
    }
}
