/*
 * Data for the Getting event: the update status, change type and item info of one file as it is
 * fetched.
 */
using System;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 获取文件的进度
    /// </summary>
    public class SCCGettingEventArgs : EventArgs
    {
        public UpdateStatus Status { get; set; }

        public SCCChangeType ChangeType { get; set; }

        public SCCItemInfo ItemInfo { get; set; }
    }
}
