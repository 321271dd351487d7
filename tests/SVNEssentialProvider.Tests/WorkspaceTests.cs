/*
 * Integration tests that run the provider against a Subversion server fixture. Each test starts
 * with a.txt holding two lines, written and committed from alice's workspace, and uses throwaway
 * workspaces for bob to commit competing changes. The tests cover checkout depth per recursion
 * type, how Get merges or conflicts and reports through the Getting and Conflicting events,
 * merging during check-in and SvnResolve, lock state kept with the host in cloud mode, and the
 * time-based version spec.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Kingdee.BOS.VersionControl.Tests
{
    public class WorkspaceTests : RepositoryTests
    {
        /// <summary>
        /// Local path of a.txt in alice's workspace, set by the constructor, which xUnit runs
        /// before each test.
        /// </summary>
        private readonly string a;

        public WorkspaceTests(SvnServerFixture server)
            : base(server)
        {
            this.a = SvnServerFixture.Write(this.alice, "a.txt", "one\ntwo\n");
            this.alice.CheckIn(new[] { this.a }, "a");
        }

        /// <summary>
        /// bob checks out a.txt, writes the text and checks it in.
        /// </summary>
        private void BobCommits(string text)
        {
            // A new workspace is made on each call, and bob's commit puts the server ahead of
            // alice's working copy, which the Get and check-in tests depend on.
            ISCCProvider bob = this.server.NewWorkspace(this.url, "bob");
            string b = SvnServerFixture.Local(bob, "a.txt");
            bob.CheckOut(new[] { b });
            File.WriteAllText(b, text);
            bob.CheckIn(new[] { b }, "bob");
        }

        [Fact]
        public void CreateWorkSpaceChecksOutAtItsDepth()
        {
            this.alice.CheckIn(new[] { SvnServerFixture.Write(this.alice, Path.Combine("sub", "b.txt"), "b\n") }, "b");
            // The parent of alice's local directory is the root under which the new workspaces are
            // created.
            string root = Path.GetDirectoryName(((SVNConfiguration)this.alice.Configuration).LocalDir);
            Func<string, string, bool> has = (dir, name) => File.Exists(Path.Combine(root, dir, name)) || Directory.Exists(Path.Combine(root, dir, name));

            // The bool overload is expected to give no content for false and the full tree for
            // true. For the enum overload, VersionControl gives nothing, CurrentFolder gives
            // immediate children (the sub folder but not its files), and Project gives the full
            // tree.
            this.alice.CreateWorkSpace(this.url, Path.Combine(root, "empty"), "empty", false);
            this.alice.CreateWorkSpace(this.url, Path.Combine(root, "whole"), "whole", true);
            this.alice.CreateWorkSpace(this.url, Path.Combine(root, "control"), "control", SCCRecursionType.VersionControl);
            this.alice.CreateWorkSpace(this.url, Path.Combine(root, "folder"), "folder", SCCRecursionType.CurrentFolder);
            SVNConfiguration project = (SVNConfiguration)this.alice.CreateWorkSpace(this.url, Path.Combine(root, "project"), "project", SCCRecursionType.Project);
            Assert.False(has("empty", "a.txt"));
            Assert.True(has("whole", Path.Combine("sub", "b.txt")));
            Assert.False(has("control", "a.txt"));
            Assert.True(has("folder", "a.txt") && has("folder", "sub"));
            Assert.False(has("folder", Path.Combine("sub", "b.txt")));
            Assert.True(has("project", Path.Combine("sub", "b.txt")));

            // The returned configuration carries alice's credentials, the URL and the new local
            // dir, and a provider made from it sees a.txt as checked in.
            Assert.Equal("alice", project.SVNUser);
            Assert.Equal("alicepw", project.SVNPassword);
            Assert.Equal(this.url, project.SVNUrl);
            Assert.Equal(Path.Combine(root, "project"), project.LocalDir);
            Assert.Equal(CheckOutStatus.CheckedIn, project.CreateSCCProvider().GetCheckOutStatus(Path.Combine(root, "project", "a.txt")));
            Assert.True(this.alice.ServerItemExists(this.a));
        }

        [Fact]
        public void GetBringsOthersChangesAndRaisesConflicts()
        {
            // The two Getting handlers record path and status separately, so statuses.Last() later
            // reads the newest update status.
            List<string> got = new List<string>(), conflicts = new List<string>();
            List<UpdateStatus> statuses = new List<UpdateStatus>();
            this.alice.Getting += (s, e) => got.Add(e.ItemInfo.LocalItem);
            this.alice.Getting += (s, e) => statuses.Add(e.Status);
            this.alice.Conflicting += (s, e) => conflicts.Add(e.ItemInfo.LocalItem);
            this.BobCommits("one\ntwo\nthree\n");
            // Alice has no local edits, so Get brings in bob's third line and raises Getting once
            // with OK.
            Assert.True(this.alice.Get(new[] { this.a }, "T", SCCRecursionType.VersionControl, OverridePolicy.OverrideNone).Successful);
            Assert.Equal("one\ntwo\nthree\n", File.ReadAllText(this.a));
            Assert.Equal(new[] { this.a }, got);
            Assert.Equal(UpdateStatus.OK, statuses.Single());

            this.BobCommits("one\ntwo\nfour\n");
            // Getting the parent directory with Project recursion also pulls in bob's change to
            // the file.
            Assert.True(this.alice.Get(new[] { Path.GetDirectoryName(this.a) }, SCCRecursionType.Project).Successful);
            Assert.Equal("one\ntwo\nfour\n", File.ReadAllText(this.a));

            // Both sides change the third line, so the update conflicts: Conflicting fires for
            // a.txt and the working file ends with bob's text.
            File.WriteAllText(this.a, "one\ntwo\nalice\n");
            this.BobCommits("one\ntwo\nbob\n");
            this.alice.Get(new[] { this.a }, "T", SCCRecursionType.VersionControl, OverridePolicy.OverrideNone);
            Assert.Equal(new[] { this.a }, conflicts);
            Assert.Equal("one\ntwo\nbob\n", File.ReadAllText(this.a));

            File.WriteAllText(this.a, "one\ntwo\nalice\n");
            this.BobCommits("one\ntwo\nbob again\n");
            // The same conflicting edit goes through the two-argument overload, and the newest
            // Getting status is expected to be Conflict.
            this.alice.Get(new[] { this.a }, SCCRecursionType.Project);
            this.alice.Get(new[] { this.a }, SCCRecursionType.Project);
            Assert.Equal(UpdateStatus.Conflict, statuses.Last());
        }

        [Fact]
        public void CheckInOfAnOutOfDateFileIsResolvedAndCommitted()
        {
            // Bob appends a line and alice prepends one, so the check-in merges both edits instead
            // of conflicting and records alice as last author.
            this.BobCommits("one\ntwo\nbob\n");
            this.alice.CheckOut(new[] { this.a });
            File.WriteAllText(this.a, "alice\none\ntwo\n");
            this.alice.CheckIn(new[] { this.a }, "alice");
            Assert.Equal(CheckOutStatus.CheckedIn, this.alice.GetCheckOutStatus(this.a));
            Assert.Equal("alice\none\ntwo\nbob\n", File.ReadAllText(this.a));
            Assert.Equal("alice", this.alice.GetFileInfo(this.url, "/a.txt").LastChangeAuthor);

            // Alice edits without a new checkout and calls SvnResolve. The non-overlapping edits
            // merge and are committed under alice.
            this.BobCommits("alice\none\ntwo\nbob\nmore\n");
            File.WriteAllText(this.a, "first\none\ntwo\nbob\n");
            Assert.True(this.alice.SvnResolve(new[] { this.a }));
            Assert.Equal("first\none\ntwo\nbob\nmore\n", File.ReadAllText(this.a));
            Assert.Equal("alice", this.alice.GetFileInfo(this.url, "/a.txt").LastChangeAuthor);
        }

        [Fact]
        public void CloudModeKeepsTheLockStateWithTheHost()
        {
            // Keyed by local path: CustomOperEvent writes into it and GetRemoteStatus reads from
            // it, so the provider's lock queries are answered from this dictionary in cloud mode.
            Dictionary<string, SCCCustomOperEventArgs> host = new Dictionary<string, SCCCustomOperEventArgs>();
            string form = SvnServerFixture.Write(this.alice, Path.Combine("form", "f.dym"), "<form/>\n");
            this.alice.CheckIn(new[] { form }, "form");
            this.alice.IsCloudApp = true;
            this.alice.CustomOperEvent += (s, e) => host[e.SvnLocalItem] = e;
            this.alice.GetRemoteStatus += (s, e) =>
            {
                SCCCustomOperEventArgs held;
                if (host.TryGetValue(e.SvnLocalItem, out held))
                {
                    e.SvnOperStatus = held.SvnOperStatus;
                    e.lockOwner = held.lockOwner;
                }
            };
            this.alice.CheckOut(new[] { this.a });
            Assert.Equal(SvnCustomOperStatus.Locked, host[this.a].SvnOperStatus);
            Assert.Equal("alice", host[this.a].lockOwner);
            Assert.Equal(CheckOutStatus.CheckedOutToMe, this.alice.GetCheckOutStatus(this.a));
            // The folder's remote status scan is expected to come back empty even though a.txt is
            // checked out.
            Assert.Empty(this.alice.GetAllCheckOutStatusFormRemote(Path.GetDirectoryName(this.a)));

            string n = SvnServerFixture.Write(this.alice, "n.txt", "n\n");
            this.alice.CheckIn(new[] { n }, "n");
            Assert.True(this.alice.ServerItemExists(n));
            // Checking in a new file reports it to the host as Unlocked.
            Assert.Equal(SvnCustomOperStatus.Unlocked, host[n].SvnOperStatus);

            // A lock held by bob is put straight into the host store, and it shows on both the
            // .dym file and its .dymx sibling.
            host[form] = new SCCCustomOperEventArgs { SvnLocalItem = form, SvnOperStatus = SvnCustomOperStatus.Locked, lockOwner = "bob" };
            Assert.Equal(CheckOutStatus.Locked, this.alice.GetDymCheckOutStatus(form));
            Assert.Equal(CheckOutStatus.Locked, this.alice.GetDymCheckOutStatus(Path.ChangeExtension(form, ".dymx")));
            Assert.Equal("bob", this.alice.SearchCheckOutUser(form));
        }

        [Fact]
        public void VersionSpecIsTheCurrentTime()
        {
            string spec = this.alice.GetNowVersionSpec();
            Assert.StartsWith("D", spec);
            // The spec is D followed by a local time, and a one-minute window on either side
            // allows for test run time.
            Assert.InRange(DateTime.Parse(spec.Substring(1)), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
    }
}
