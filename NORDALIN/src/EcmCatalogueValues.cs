/*
 * Pairs a catalogue reference with the lists of field values recorded under it.
 */
using System.Collections.Generic;

namespace NORDALIN
{
    public class EcmCatalogueValues
    {
        public EcmIdAndType Catalogue { get; set; }
        public List<EcmFieldValues> FieldValues { get; set; }
    }
}
