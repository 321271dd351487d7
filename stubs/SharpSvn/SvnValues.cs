// Stand-in for SharpSvn, which ships only Windows binaries: revisions, targets and the values
// that SvnClient reads from the svn command-line client of Debian's subversion package.
using System;
using System.Globalization;

namespace SharpSvn
{
    public enum SvnDepth
    {
        Unknown,
        Empty,
        Files,
        Children,
        Infinity
    }

    /// <summary>
    /// Only these seven states exist in this stub, while SharpSvn's SvnStatus also has others, such
    /// as Missing, Replaced and Ignored.
    /// </summary>
    public enum SvnStatus
    {
        None,
        NotVersioned,
        Normal,
        Added,
        Deleted,
        Modified,
        Conflicted
    }

    public enum SvnNodeKind
    {
        None,
        File,
        Directory,
        Unknown
    }

    public enum SvnChangeAction
    {
        None,
        Add,
        Delete,
        Modify,
        Replace
    }

    public enum SvnAccept
    {
        Postpone,
        Mine,
        Merged,
        Theirs
    }

    public enum SvnNotifyAction
    {
        UpdateCompleted,
        SkipConflicted,
        Delete
    }

    public enum SvnNotifyState
    {
        None,
        Changed,
        Merged,
        Conflicted
    }

    /// <summary>
    /// A revision as svn's --revision takes it: a number, a {date} or HEAD.
    /// </summary>
    public class SvnRevision
    {
        private readonly string text;

        private SvnRevision(string text)
        {
            this.text = text;
        }

        public SvnRevision(long revision)
            : this(revision.ToString(CultureInfo.InvariantCulture))
        {
        }

        public SvnRevision(DateTime date)
            : this("{" + date.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.ffffffZ", CultureInfo.InvariantCulture) + "}")
        {
        }

        /// <summary>
        /// Head is the only named revision in this stub; SharpSvn also offers Base, Working,
        /// Committed and Previous.
        /// </summary>
        public static SvnRevision Head
        {
            get { return new SvnRevision("HEAD"); }
        }

        public static implicit operator SvnRevision(long revision)
        {
            return new SvnRevision(revision);
        }

        public override string ToString()
        {
            return this.text;
        }
    }

    /// <summary>
    /// Start and end stay private here, unlike SharpSvn, whose range exposes them as StartRevision
    /// and EndRevision.
    /// </summary>
    public class SvnRevisionRange
    {
        private readonly SvnRevision start;

        private readonly SvnRevision end;

        public SvnRevisionRange(SvnRevision start, SvnRevision end)
        {
            this.start = start;
            this.end = end;
        }

        public override string ToString()
        {
            return this.start + ":" + this.end;
        }
    }

    public abstract class SvnTarget
    {
        /// <summary>
        /// The target as svn takes it on its command line.
        /// </summary>
        public abstract string TargetName { get; }

        public static SvnTarget FromUri(Uri uri)
        {
            return new SvnUriTarget(uri);
        }
    }

    public class SvnUriTarget : SvnTarget
    {
        /// <summary>
        /// Refuses a text that is not an absolute URL.
        /// </summary>
        public SvnUriTarget(string uri)
            : this(new Uri(uri, UriKind.Absolute))
        {
        }

        public SvnUriTarget(Uri uri)
        {
            this.uri = uri;
        }

        private readonly Uri uri;

        public override string TargetName
        {
            get { return this.uri.AbsoluteUri; }
        }
    }

    public class SvnPathTarget : SvnTarget
    {
        public SvnPathTarget(string path)
        {
            this.fullPath = System.IO.Path.GetFullPath(path);
        }

        private readonly string fullPath;

        public override string TargetName
        {
            get { return this.fullPath; }
        }
    }
}
