/*
 * Holds one version's id, label, name, revision number, state, extension and creation date.
 */
using System;

namespace NORDALIN
{
    public class EcmVersion
    {
        public string Id { get; set; }
        /// <summary>
        /// Non-nullable, so an absent date becomes DateTime.MinValue, unlike the nullable dates on
        /// documents and renditions.
        /// </summary>
        public DateTime DateCreated { get; set; }
        public string State { get; set; }
        public string Extension { get; set; }
        public int Revision { get; set; }
        public string VersionLabel { get; set; }
        public string DocVersionName { get; set; }
    }
}
