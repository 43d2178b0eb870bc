using System.Linq;
using OCL_Persist;

namespace RapidRedactSharedUI
{
    /// <summary>
    /// The custom colours of the colour dialogs, remembered between runs.
    /// </summary>
    public class StickyCustomColours : StickyValue
    {
        public StickyCustomColours() : base("Custom colours")
        {
        }

        public int[] Value
        {
            get => ReadRaw()?.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray() ?? new int[0];
            set => WriteRaw(string.Join(",", value));
        }
    }
}
