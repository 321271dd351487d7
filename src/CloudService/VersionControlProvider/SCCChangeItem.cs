/*
 * One changed path of a commit, held in SCCLogInfo.ChangedPaths. It records the SharpSvn change
 * action and node kind, whether content or properties changed, and the copy source path and
 * revision.
 */
using System;
using SharpSvn;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 一次提交中变更的路径
    /// </summary>
    public class SCCChangeItem
    {
        public SvnChangeAction Action { get; set; }

        public bool ContentModified { get; set; }

        public string CopyFromPath { get; set; }

        public long CopyFromRevision { get; set; }

        public SvnNodeKind NodeKind { get; set; }

        public string Path { get; set; }

        public bool PropertiesModified { get; set; }

        public Uri RepositoryPath { get; set; }
    }
}
