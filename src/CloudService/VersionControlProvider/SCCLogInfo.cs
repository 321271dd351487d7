/*
 * One commit returned by the provider's log methods: revision, author, time, message and changed
 * paths. Program prints the revision, author and message.
 */
using System;
using System.Collections.Generic;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 一条提交日志
    /// </summary>
    public class SCCLogInfo
    {
        public List<SCCChangeItem> ChangedPaths { get; set; }

        public string LogMessage { get; set; }

        public long Revision { get; set; }

        public DateTime Time { get; set; }

        public string Author { get; set; }
    }
}
