// Stands in for the Content Manager .NET SDK (OCL_CM_NET_SDK; cannot be had): its install check and a
// connection to a database kept in a local folder (see CmConnection).
using OCL_CM_Common;

namespace OCL_CM_NET_SDK
{
    public static class ContentManagerNetSdk
    {
        /// <summary>The version of the installed SDK; null or empty when there is none.</summary>
        public static string NetSdkCheck() => typeof(ContentManagerNetSdk).Assembly.GetName().Version.ToString();

        public static ICmConnection Connect(CmDatabase database) => new CmConnection(database);
    }
}
