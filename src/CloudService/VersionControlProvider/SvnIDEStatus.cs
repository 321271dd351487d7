/*
 * Two process-wide string-to-string dictionaries shared by every user of this class. They start
 * empty, and nothing here adds to or clears them.
 */
using System.Collections.Generic;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 设计器中缓存的文件状态
    /// </summary>
    public static class SvnIDEStatus
    {
        public static Dictionary<string, string> DymStatus = new Dictionary<string, string>();

        public static Dictionary<string, string> NodeStatus = new Dictionary<string, string>();
    }
}
