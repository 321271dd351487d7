// Stand-in for SharpSvn, which ships only Windows binaries: what SvnClient reports, each read
// from the --xml output of the svn command-line client of Debian's subversion package.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace SharpSvn
{
    public class SvnStatusEventArgs : EventArgs
    {
        internal SvnStatusEventArgs(XElement entry)
        {
            XElement remote = entry.Element("repos-status");
            this.Path = (string)entry.Attribute("path");
            this.LocalContentStatus = ParseStatus(entry.Element("wc-status"));
            this.RemoteContentStatus = ParseStatus(remote);
            if (remote != null && remote.Element("lock") != null)
            {
                this.RemoteLock = new SvnLockInfo { Owner = (string)remote.Element("lock").Element("owner") };
            }
        }

        public string Path { get; private set; }

        public SvnStatus LocalContentStatus { get; private set; }

        /// <summary>
        /// None where svn gives no repository status.
        /// </summary>
        public SvnStatus RemoteContentStatus { get; private set; }

        /// <summary>
        /// The repository's lock on the item, or null.
        /// </summary>
        public SvnLockInfo RemoteLock { get; private set; }

        private static SvnStatus ParseStatus(XElement status)
        {
            SvnStatus result;
            string item = status == null ? "none" : (string)status.Attribute("item");
            if (item == "unversioned")
            {
                return SvnStatus.NotVersioned;
            }
            // Any item value other than those naming the seven members here, such as missing,
            // replaced, ignored or obstructed, fails Enum.TryParse and leaves result as None,
            // whereas SharpSvn's SvnStatus has a member of its own for each of these.
            Enum.TryParse(item, true, out result);
            return result;
        }
    }

    public class SvnLockInfo
    {
        public string Owner { get; internal set; }
    }

    public class SvnConflictEventArgs : EventArgs
    {
        /// <summary>
        /// The conflicted working file.
        /// </summary>
        public string MyFile { get; internal set; }

        /// <summary>
        /// How to resolve the conflict; Postpone leaves it.
        /// </summary>
        public SvnAccept Choice { get; set; }
    }

    public class SvnNotifyEventArgs : EventArgs
    {
        internal SvnNotifyEventArgs(SvnNotifyAction action, SvnNotifyState contentState, string fullPath)
        {
            this.Action = action;
            this.ContentState = contentState;
            this.FullPath = fullPath;
        }

        public SvnNotifyAction Action { get; private set; }

        public SvnNotifyState ContentState { get; private set; }

        public string FullPath { get; private set; }
    }

    /// <summary>
    /// Raised when an update has run.
    /// </summary>
    public class SvnProgressEventArgs : EventArgs
    {
    }

    public class SvnErrorEventArgs : EventArgs
    {
        internal SvnErrorEventArgs(SvnException exception)
        {
            this.Exception = exception;
        }

        public SvnException Exception { get; private set; }
    }

    /// <summary>
    /// An entry of svn info; a field that svn does not report keeps its default.
    /// </summary>
    public class SvnInfoEventArgs : EventArgs
    {
        internal SvnInfoEventArgs(XElement entry, SvnTarget target)
        {
            XElement commit = entry.Element("commit");
            string root = (string)entry.Element("repository").Element("root");
            this.Path = (string)entry.Attribute("path");
            this.NodeKind = ParseKind((string)entry.Attribute("kind"));
            this.Revision = (long)entry.Attribute("revision");
            this.Uri = new Uri((string)entry.Element("url"));
            this.FullPath = target is SvnUriTarget ? this.Uri.ToString() : target.TargetName;
            this.RepositoryRoot = new Uri(root + "/");
            this.RepositoryIdValue = (string)entry.Element("repository").Element("uuid");
            this.RepositoryId = new Guid(this.RepositoryIdValue);
            this.HasLocalInfo = entry.Element("wc-info") != null;
            if (commit != null)
            {
                this.LastChangeRevision = (long)commit.Attribute("revision");
                this.LastChangeAuthor = (string)commit.Element("author");
                this.LastChangeTime = (DateTime)commit.Element("date");
            }
        }

        public string Path { get; private set; }

        public string FullPath { get; private set; }

        public SvnNodeKind NodeKind { get; private set; }

        public long Revision { get; private set; }

        public Uri Uri { get; private set; }

        public Uri RepositoryRoot { get; private set; }

        public Guid RepositoryId { get; private set; }

        public string RepositoryIdValue { get; private set; }

        public bool HasLocalInfo { get; private set; }

        public long LastChangeRevision { get; private set; }

        public string LastChangeAuthor { get; private set; }

        public DateTime LastChangeTime { get; private set; }

        /// <summary>
        /// The constructor assigns no property from here to the end of the class, so each reads as
        /// its type's default (0, null, false or DateTime.MinValue) whatever svn reports, whereas
        /// SharpSvn fills fields such as Checksum, ChangeList and the conflict files from the
        /// entry's working-copy info.
        /// </summary>
        public long RepositorySize { get; private set; }

        public long WorkingCopySize { get; private set; }

        public string ChangeList { get; private set; }

        public string Checksum { get; private set; }

        public bool Conflicted { get; private set; }

        public string ConflictNew { get; private set; }

        public string ConflictOld { get; private set; }

        public string ConflictWork { get; private set; }

        public DateTime ContentTime { get; private set; }

        public long CopyFromRevision { get; private set; }

        public Uri CopyFromUri { get; private set; }

        public string PropertyEditFile { get; private set; }

        internal static SvnNodeKind ParseKind(string kind)
        {
            return kind == "file" ? SvnNodeKind.File : kind == "dir" ? SvnNodeKind.Directory : SvnNodeKind.None;
        }
    }

    public class SvnLogEventArgs : EventArgs
    {
        internal SvnLogEventArgs(XElement entry)
        {
            XElement paths = entry.Element("paths");
            this.Revision = (long)entry.Attribute("revision");
            this.Author = (string)entry.Element("author");
            this.Time = (DateTime?)entry.Element("date") ?? DateTime.MinValue;
            this.LogMessage = (string)entry.Element("msg");
            if (paths != null)
            {
                this.ChangedPaths = new Collection<SvnChangeItem>(paths.Elements("path").Select(p => new SvnChangeItem(p)).ToList());
            }
        }

        public long Revision { get; private set; }

        public string Author { get; private set; }

        /// <summary>
        /// UTC.
        /// </summary>
        public DateTime Time { get; private set; }

        public string LogMessage { get; private set; }

        /// <summary>
        /// Null where svn gives no changed paths.
        /// </summary>
        public Collection<SvnChangeItem> ChangedPaths { get; private set; }
    }

    public class SvnChangeItem
    {
        internal SvnChangeItem(XElement path)
        {
            this.Path = path.Value;
            this.Action = (SvnChangeAction)("ADMR".IndexOf((string)path.Attribute("action")) + 1);
            this.NodeKind = SvnInfoEventArgs.ParseKind((string)path.Attribute("kind"));
            this.ContentModified = (bool?)path.Attribute("text-mods") ?? false;
            this.PropertiesModified = (bool?)path.Attribute("prop-mods") ?? false;
            this.CopyFromPath = (string)path.Attribute("copyfrom-path");
            this.CopyFromRevision = (long?)path.Attribute("copyfrom-rev") ?? -1;
            this.RepositoryPath = new Uri(this.Path.TrimStart('/'), UriKind.Relative);
        }

        public SvnChangeAction Action { get; private set; }

        public string Path { get; private set; }

        public SvnNodeKind NodeKind { get; private set; }

        public bool ContentModified { get; private set; }

        public bool PropertiesModified { get; private set; }

        public string CopyFromPath { get; private set; }

        public long CopyFromRevision { get; private set; }

        public Uri RepositoryPath { get; private set; }
    }

    public class SvnFileVersionEventArgs : EventArgs
    {
        internal SvnFileVersionEventArgs(XElement entry)
        {
            this.Revision = (long)entry.Attribute("revision");
            this.Time = (DateTime)entry.Element("date");
        }

        public long Revision { get; private set; }

        public DateTime Time { get; private set; }
    }

    public class SvnListEventArgs : EventArgs
    {
        /// <summary>
        /// An entry of its list: a folder's Uri ends in '/'.
        /// </summary>
        internal SvnListEventArgs(XElement entry)
        {
            this.Entry = new SvnDirEntry { NodeKind = SvnInfoEventArgs.ParseKind((string)entry.Attribute("kind")) };
            string folder = ((string)entry.Parent.Attribute("path")).TrimEnd('/') + "/";
            this.Uri = new Uri(folder + (string)entry.Element("name") + (this.Entry.NodeKind == SvnNodeKind.Directory ? "/" : ""));
        }

        public Uri Uri { get; private set; }

        public SvnDirEntry Entry { get; private set; }
    }

    public class SvnDirEntry
    {
        public SvnNodeKind NodeKind { get; internal set; }
    }
}
