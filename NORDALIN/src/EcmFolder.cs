namespace NORDALIN
{
    public class EcmFolder
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public EcmIdAndType Parent { get; set; }
        public override string ToString()
        {
            return $"{Name} ({Id})";
        }
    }

    /// <summary>
    /// An electronic object, a record holding only catalogue values.
    /// </summary>
    public class EcmElectronicObject
    {
        public string Id { get; set; }
        public EcmIdAndType Parent { get; set; }
    }
}
