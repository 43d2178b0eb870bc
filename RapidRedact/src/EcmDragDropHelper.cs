using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RapidRedact
{
    /// <summary>
    /// Objects dragged from the ECM client carry their ids (documents, folders, files or aliases),
    /// one a line, in the data format below.
    /// </summary>
    public static class EcmDragDropHelper
    {
        public const string DataFormat = "EcmObjectIds";

        public static bool IsValidDragDropFormat(IDataObject data)
        {
            return data.GetDataPresent(DataFormat);
        }

        public static List<string> GetIds(IDataObject data)
        {
            return (data.GetData(DataFormat) as string ?? "")
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(id => id.Trim()).ToList();
        }
    }
}
