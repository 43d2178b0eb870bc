/*
 * Wraps a single value as a string; it is the element type of the field value lists.
 */
namespace NORDALIN
{
    public class EcmValue
    {
        public string Value { get; set; }
    }
}
