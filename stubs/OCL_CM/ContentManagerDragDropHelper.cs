// Stands in for the Content Manager SDK's drag-and-drop support (OCL_CM_Common; cannot be had): records
// dragged from the Content Manager client carry their URIs, one a line, in the data format below.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OCL_CM_Common
{
    public static class ContentManagerDragDropHelper
    {
        public const string DataFormat = "ContentManagerRecordUris";

        public static bool IsValidDragDropFormat(IDataObject data) => data.GetDataPresent(DataFormat);

        public static List<string> GetIds(IDataObject data) =>
            (data.GetData(DataFormat) as string ?? "")
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(id => id.Trim()).ToList();
    }
}
