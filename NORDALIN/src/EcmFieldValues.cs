/*
 * Groups values under one field reference, so a single field can carry several values.
 */
using System.Collections.Generic;

namespace NORDALIN
{
    public class EcmFieldValues
    {
        public EcmIdAndType Field { get; set; }
        public List<EcmValue> Values { get; set; }
    }
}
