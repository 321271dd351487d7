/*
 * Returned by GetItemInfo and carried in SCCGettingEventArgs: a file's local and server paths with
 * its last committer and commit time.
 */
using System;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 文件的本地路径, 服务器路径和最后签入信息
    /// </summary>
    public class SCCItemInfo
    {
        public string LocalItem { get; set; }

        public string ServerItem { get; set; }

        public string Committer { get; set; }

        public DateTime CommitterTime { get; set; }
    }
}
