// Stand-in for SharpSvn, which ships only Windows binaries: the arguments of the calls that
// SvnClient hands on to the svn command-line client of Debian's subversion package.
using System;

namespace SharpSvn
{
    /// <summary>
    /// What every call takes: the depth (--depth) and whether a failure throws.
    /// </summary>
    public abstract class SvnClientArgs
    {
        protected SvnClientArgs()
        {
            this.ThrowOnError = true;
        }

        public SvnDepth Depth { get; set; }

        public bool ThrowOnError { get; set; }
    }

    public class SvnStatusArgs : SvnClientArgs
    {
        public bool RetrieveRemoteStatus { get; set; }

        public bool RetrieveAllEntries { get; set; }
    }

    public class SvnCommitArgs : SvnClientArgs
    {
        public string LogMessage { get; set; }
    }

    public class SvnAddArgs : SvnClientArgs
    {
        public bool AddParents { get; set; }
    }

    public class SvnDeleteArgs : SvnClientArgs
    {
        public bool KeepLocal { get; set; }

        public string LogMessage { get; set; }
    }

    public class SvnRevertArgs : SvnClientArgs
    {
    }

    public class SvnLockArgs : SvnClientArgs
    {
    }

    public class SvnUnlockArgs : SvnClientArgs
    {
    }

    public class SvnResolveArgs : SvnClientArgs
    {
    }

    public class SvnExportArgs : SvnClientArgs
    {
        public SvnRevision Revision { get; set; }

        public bool Overwrite { get; set; }
    }

    public class SvnCheckOutArgs : SvnClientArgs
    {
        public SvnRevision Revision { get; set; }
    }

    public class SvnInfoArgs : SvnClientArgs
    {
        public SvnRevision Revision { get; set; }
    }

    public class SvnLogArgs : SvnClientArgs
    {
        public SvnLogArgs(SvnRevisionRange range)
        {
            this.Range = range;
        }

        public SvnRevisionRange Range { get; private set; }
    }

    public class SvnDiffArgs : SvnClientArgs
    {
        /// <summary>
        /// Diff files that svn takes for binary too (--force).
        /// </summary>
        public bool IgnoreContentType { get; set; }
    }

    public class SvnUpdateArgs : SvnClientArgs
    {
        /// <summary>
        /// Keep the working copy's depth: Depth applies to this update only (--depth, not --set-depth).
        /// </summary>
        public bool KeepDepth { get; set; }

        public event EventHandler<SvnConflictEventArgs> Conflict;

        public event EventHandler<SvnNotifyEventArgs> Notify;

        public event EventHandler<SvnProgressEventArgs> Progress;

        internal void OnConflict(object sender, SvnConflictEventArgs e)
        {
            if (this.Conflict != null)
            {
                this.Conflict(sender, e);
            }
        }

        internal void OnNotify(object sender, SvnNotifyEventArgs e)
        {
            if (this.Notify != null)
            {
                this.Notify(sender, e);
            }
        }

        internal void OnProgress(object sender, SvnProgressEventArgs e)
        {
            if (this.Progress != null)
            {
                this.Progress(sender, e);
            }
        }
    }
}
