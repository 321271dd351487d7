// Stand-in for SharpSvn, which ships only Windows binaries: every call is handed on to the svn
// command-line client of Debian's subversion package, its --xml output read with System.Xml.Linq.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using SharpSvn.Security;

namespace SharpSvn
{
    /// <summary>
    /// Runs svn for each call, with the credentials that the authentication handlers give.
    /// </summary>
    public class SvnClient : IDisposable
    {
        private string configDir;

        public SvnClient()
        {
            this.Authentication = new SvnAuthentication();
        }

        public SvnAuthentication Authentication { get; private set; }

        /// <summary>
        /// Raised with the exception of a failed call before it is thrown.
        /// </summary>
        public event EventHandler<SvnErrorEventArgs> SvnError;

        public void LoadConfiguration(string path, bool ensurePath)
        {
            if (ensurePath)
            {
                Directory.CreateDirectory(path);
            }
            this.configDir = path;
            this.Authentication.ConfigDir = path;
        }

        public bool Status(string path, SvnStatusArgs args, EventHandler<SvnStatusEventArgs> statusHandler)
        {
            string output = this.Run(args, "status", "--xml", path, args.RetrieveRemoteStatus ? "--show-updates" : null, args.RetrieveAllEntries ? "--verbose" : null);
            foreach (XElement entry in Elements(output, "entry"))
            {
                statusHandler(this, new SvnStatusEventArgs(entry));
            }
            return output != null;
        }

        public bool Commit(string path, SvnCommitArgs args)
        {
            return this.Commit(new[] { path }, args);
        }

        public bool Commit(ICollection<string> paths, SvnCommitArgs args)
        {
            return this.Run(args, paths, "commit", "--force-log", "--message=" + args.LogMessage) != null;
        }

        public bool Add(string path, SvnAddArgs args)
        {
            return this.Run(args, "add", path, args.AddParents ? "--parents" : null) != null;
        }

        public bool Delete(ICollection<string> paths, SvnDeleteArgs args)
        {
            // A log message goes only with a deletion on the server, of URLs.
            string message = paths.Any(p => p.Contains("://")) ? "--message=" + args.LogMessage : null;
            return this.Run(args, paths, "delete", message, args.KeepLocal ? "--keep-local" : null) != null;
        }

        public bool Revert(ICollection<string> paths, SvnRevertArgs args)
        {
            return this.Run(args, paths, "revert") != null;
        }

        public bool RemoteLock(Uri target, SvnLockArgs args)
        {
            return this.Run(args, "lock", target.AbsoluteUri) != null;
        }

        public bool RemoteUnlock(Uri target, SvnUnlockArgs args)
        {
            return this.Run(args, "unlock", target.AbsoluteUri) != null;
        }

        public bool CleanUp(string path)
        {
            return this.Run(null, "cleanup", path) != null;
        }

        public bool Resolve(string path, SvnAccept choice, SvnResolveArgs args)
        {
            string[] accept = { "postpone", "mine-full", "working", "theirs-full" };
            return this.Run(args, "resolve", "--accept", accept[(int)choice], path) != null;
        }

        public bool Export(Uri from, string toPath, SvnExportArgs args)
        {
            return this.Run(args, "export", from.AbsoluteUri, toPath, Revision(args.Revision), args.Overwrite ? "--force" : null) != null;
        }

        public bool CheckOut(Uri url, string path, SvnCheckOutArgs args)
        {
            return this.Run(args, "checkout", url.AbsoluteUri, path, Revision(args.Revision)) != null;
        }

        public bool Update(ICollection<string> paths)
        {
            return this.Update(paths, new SvnUpdateArgs());
        }

        /// <summary>
        /// Updates with conflicts postponed, then offers each text conflict to the Conflict handlers
        /// and resolves it as they choose; notifies each target as completed, or as skipped in conflict.
        /// </summary>
        public bool Update(ICollection<string> paths, SvnUpdateArgs args)
        {
            string output = this.Run(args, paths, "update", "--accept", "postpone");
            if (output == null)
            {
                return false;
            }
            HashSet<string> skipped = new HashSet<string>();
            Dictionary<string, SvnNotifyState> states = new Dictionary<string, SvnNotifyState>();
            foreach (string line in output.Split('\n'))
            {
                Match skip = Regex.Match(line, "^Skipped '(.+)' -- Node remains in conflict");
                Match change = Regex.Match(line, "^([UGC])[ UGC][ B][ C] (.+?)\r?$");
                if (skip.Success)
                {
                    string path = Path.GetFullPath(skip.Groups[1].Value);
                    skipped.Add(path);
                    // Notifications are raised only after svn exits, parsed from its output:
                    // SkipConflicted for each skipped item, then one UpdateCompleted per target
                    // carrying the parsed state, or the default value when svn listed no change
                    // for it. SharpSvn instead raises Notify for each item as it is updated.
                    args.OnNotify(this, new SvnNotifyEventArgs(SvnNotifyAction.SkipConflicted, SvnNotifyState.Conflicted, path));
                }
                else if (change.Success)
                {
                    // U, G and C in the first column: changed, merged, conflicted.
                    string path = Path.GetFullPath(change.Groups[2].Value);
                    states[path] = (SvnNotifyState)("UGC".IndexOf(change.Groups[1].Value) + 1);
                    if (states[path] == SvnNotifyState.Conflicted)
                    {
                        SvnConflictEventArgs conflict = new SvnConflictEventArgs { MyFile = path };
                        args.OnConflict(this, conflict);
                        if (conflict.Choice != SvnAccept.Postpone)
                        {
                            this.Resolve(path, conflict.Choice, new SvnResolveArgs());
                        }
                    }
                }
            }
            foreach (string path in paths.Select(Path.GetFullPath).Where(p => !skipped.Contains(p)))
            {
                SvnNotifyState state;
                states.TryGetValue(path, out state);
                args.OnNotify(this, new SvnNotifyEventArgs(SvnNotifyAction.UpdateCompleted, state, path));
            }
            // Raised once, with empty arguments, after the update finishes, whereas SharpSvn
            // raises Progress repeatedly while data is transferred.
            args.OnProgress(this, new SvnProgressEventArgs());
            return true;
        }

        public bool GetInfo(Uri target, out SvnInfoEventArgs info)
        {
            Collection<SvnInfoEventArgs> list;
            bool result = this.GetInfo(SvnTarget.FromUri(target), new SvnInfoArgs(), out list);
            info = list.FirstOrDefault();
            return result;
        }

        public bool GetInfo(SvnTarget target, SvnInfoArgs args, out Collection<SvnInfoEventArgs> info)
        {
            string output = this.Run(args, "info", "--xml", target.TargetName, Revision(args.Revision));
            info = new Collection<SvnInfoEventArgs>(Elements(output, "entry").Select(e => new SvnInfoEventArgs(e, target)).ToList());
            return output != null;
        }

        public bool GetLog(Uri target, SvnLogArgs args, out Collection<SvnLogEventArgs> logItems)
        {
            string output = this.Run(args, "log", "--xml", "--verbose", "--revision=" + args.Range, target.AbsoluteUri);
            logItems = new Collection<SvnLogEventArgs>(Elements(output, "logentry").Select(e => new SvnLogEventArgs(e)).ToList());
            return output != null;
        }

        /// <summary>
        /// The revisions that changed the target, oldest first.
        /// </summary>
        public bool GetFileVersions(SvnTarget target, out Collection<SvnFileVersionEventArgs> fileVersions)
        {
            string output = this.Run(null, "log", "--xml", "--revision=0:HEAD", target.TargetName);
            fileVersions = new Collection<SvnFileVersionEventArgs>(Elements(output, "logentry").Select(e => new SvnFileVersionEventArgs(e)).ToList());
            return output != null;
        }

        public bool Diff(SvnTarget target, SvnRevisionRange range, SvnDiffArgs args, Stream result)
        {
            string output = this.Run(args, "diff", "--revision=" + range, target.TargetName, args.IgnoreContentType ? "--force" : null);
            byte[] bytes = Encoding.UTF8.GetBytes(output ?? "");
            result.Write(bytes, 0, bytes.Length);
            return output != null;
        }

        public bool GetList(SvnTarget target, out Collection<SvnListEventArgs> list)
        {
            string output = this.Run(null, "list", "--xml", target.TargetName);
            list = new Collection<SvnListEventArgs>(Elements(output, "entry").Select(e => new SvnListEventArgs(e)).ToList());
            return output != null;
        }

        public Uri GetRepositoryRoot(Uri uri)
        {
            SvnInfoEventArgs info;
            this.GetInfo(uri, out info);
            return info.RepositoryRoot;
        }

        public Uri GetUriFromWorkingCopy(string path)
        {
            Collection<SvnInfoEventArgs> info;
            this.GetInfo(new SvnPathTarget(path), new SvnInfoArgs(), out info);
            return info[0].Uri;
        }

        public void Dispose()
        {
            this.SvnError = null;
            this.Authentication.Clear();
        }

        private static string Revision(SvnRevision revision)
        {
            return revision == null ? null : "--revision=" + revision;
        }

        private static IEnumerable<XElement> Elements(string output, string name)
        {
            return output == null ? Enumerable.Empty<XElement>() : XDocument.Parse(output).Descendants(name);
        }

        private string Run(SvnClientArgs args, IEnumerable<string> paths, params string[] arguments)
        {
            return this.Run(args, arguments.Concat(paths).ToArray());
        }

        /// <summary>
        /// Runs svn non-interactively; its output, or null when it fails and args do not throw.
        /// A failure raises SvnError, then throws the SvnException for svn's error code.
        /// </summary>
        private string Run(SvnClientArgs args, params string[] arguments)
        {
            List<string> all = arguments.Where(a => a != null).ToList();
            all.AddRange(new[] { "--non-interactive", "--no-auth-cache" });
            if (args != null && args.Depth != SvnDepth.Unknown)
            {
                SvnUpdateArgs update = args as SvnUpdateArgs;
                all.Add(update != null && !update.KeepDepth ? "--set-depth" : "--depth");
                all.Add(args.Depth == SvnDepth.Children ? "immediates" : args.Depth.ToString().ToLowerInvariant());
            }
            if (this.configDir != null)
            {
                all.AddRange(new[] { "--config-dir", this.configDir });
            }
            all.AddRange(this.Authentication.Arguments());
            ProcessStartInfo start = new ProcessStartInfo("svn", string.Join(" ", all.Select(a => "\"" + a.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"")));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.StandardOutputEncoding = Encoding.UTF8;
            start.StandardErrorEncoding = Encoding.UTF8;
            start.EnvironmentVariables["LC_ALL"] = "C.UTF-8";
            using (Process process = Process.Start(start))
            {
                Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode == 0)
                {
                    return output;
                }
                if (args != null && !args.ThrowOnError)
                {
                    return null;
                }
                SvnException exception = SvnException.Create(error.Result);
                if (this.SvnError != null)
                {
                    this.SvnError(this, new SvnErrorEventArgs(exception));
                }
                throw exception;
            }
        }
    }

    public static class SvnTools
    {
        /// <summary>
        /// The URL of a working copy's item.
        /// </summary>
        public static Uri GetUriFromWorkingCopy(string path)
        {
            using (SvnClient client = new SvnClient())
            {
                return client.GetUriFromWorkingCopy(path);
            }
        }
    }
}
