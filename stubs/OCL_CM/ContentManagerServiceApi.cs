// Stands in for the Content Manager Service API client (OCL_CM_Service_API; the service cannot be had):
// a connection, signed in as the current user, to a database kept in a local folder (see CmConnection).
using OCL_CM_Common;

namespace OCL_CM_Service_API
{
    public class ContentManagerServiceApi : CmConnection
    {
        public ContentManagerServiceApi(CmDatabase database) : base(database) { }
    }
}
