/*
 * Event data carrying one SCCItemInfo, for a file that conflicted.
 */
using System;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 获取时发生冲突的文件
    /// </summary>
    public class SCCConflictArgs : EventArgs
    {
        public SCCItemInfo ItemInfo { get; set; }
    }
}
