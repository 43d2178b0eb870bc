/*
 * Pairs an id with a type string; the other records use it to reference related items.
 */
using System;

namespace NORDALIN
{
    public class EcmIdAndType
    {
        public string Id { get; set; }
        public string Type { get; set; }
    }
}
