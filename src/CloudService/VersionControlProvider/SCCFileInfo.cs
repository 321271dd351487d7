/*
 * Plain settable data returned by ISCCProvider.GetFileInfo for a server file, with no logic of its
 * own. It covers the last change author, revision and time, and sizes in the repository and
 * working copy. It also records conflict state and the conflict files, the copy source, the
 * checksum and changelist, local and repository paths, and repository identity.
 */
using System;
using SharpSvn;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 服务器文件的信息
    /// </summary>
    public class SCCFileInfo
    {
        public string LastChangeAuthor { get; set; }

        public long LastChangeRevision { get; set; }

        public DateTime LastChangeTime { get; set; }

        public long RepositorySize { get; set; }

        public long Revision { get; set; }

        public string ChangeList { get; set; }

        public string Checksum { get; set; }

        public bool Conflicted { get; set; }

        public string ConflictNew { get; set; }

        public string ConflictOld { get; set; }

        public string ConflictWork { get; set; }

        public DateTime ContentTime { get; set; }

        public long CopyFromRevision { get; set; }

        public Uri CopyFromUri { get; set; }

        public string FullPath { get; set; }

        public bool HasLocalInfo { get; set; }

        public SvnNodeKind NodeKind { get; set; }

        public string Path { get; set; }

        public string PropertyEditFile { get; set; }

        public Guid RepositoryId { get; set; }

        public string RepositoryIdValue { get; set; }

        public Uri RepositoryRoot { get; set; }

        public Uri Uri { get; set; }

        public long WorkingCopySize { get; set; }
    }
}
