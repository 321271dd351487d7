/*
 * Data for the CustomOperEvent: a local item, its custom lock status and the lock owner. The owner
 * starts as an empty string rather than null.
 */
using System;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 云模式下文件的锁状态, 由外部保存
    /// </summary>
    public class SCCCustomOperEventArgs : EventArgs
    {
        public SCCCustomOperEventArgs()
        {
            this.lockOwner = "";
        }

        public string SvnLocalItem { get; set; }

        public SvnCustomOperStatus SvnOperStatus { get; set; }

        public string lockOwner { get; set; }
    }
}
