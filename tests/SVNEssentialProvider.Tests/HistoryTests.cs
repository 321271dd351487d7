/*
 * The constructor builds a fresh four-revision history for each test, and the tests check the
 * provider's read side over it: logs, single entries, diffs, file info, the file tree, revision
 * lists and a rollback. Queries go by repository URL plus a path from the root, such as "/a.txt",
 * or by local path. alice's copy of a.txt stays at r2 after bob's commit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Kingdee.BOS.VersionControl.Tests
{
    /// <summary>
    /// a.txt: r1 "one" by alice, r2 "two" by alice, r3 "three" by bob; r4 sub/f.dym by alice.
    /// </summary>
    public class HistoryTests : RepositoryTests
    {
        private readonly string a;

        public HistoryTests(SvnServerFixture server)
            : base(server)
        {
            this.a = SvnServerFixture.Write(this.alice, "a.txt", "one\n");
            this.alice.CheckIn(new[] { this.a }, "one");
            // Checking in at the next step releases this lock, so bob can take his own for r3.
            this.alice.CheckOut(new[] { this.a });
            File.AppendAllText(this.a, "two\n");
            this.alice.CheckIn(new[] { this.a }, "第二 次 修改");
            ISCCProvider bob = server.NewWorkspace(this.url, "bob");
            // bob writes r2's text, so appending three makes r3 a one-line change.
            string b = SvnServerFixture.Write(bob, "a.txt", "one\ntwo\n");
            bob.CheckOut(new[] { b });
            File.AppendAllText(b, "three\n");
            bob.CheckIn(new[] { b }, "three");
            this.alice.CheckIn(new[] { SvnServerFixture.Write(this.alice, Path.Combine("sub", "f.dym"), "<form/>\n") }, "form");
        }

        [Fact]
        public void LogsComeNewestFirstFilteredAndCapped()
        {
            DateTime from = DateTime.Now.AddHours(-1), to = DateTime.Now.AddHours(1);
            List<SCCLogInfo> logs = this.alice.GetLogBySvnPath(this.url + "/a.txt", from, to);
            // Revisions come newest first; changed paths are relative to the repository root.
            Assert.Equal(new long[] { 3, 2, 1 }, logs.Select(l => l.Revision));
            Assert.Equal(new[] { "bob", "alice", "alice" }, logs.Select(l => l.Author));
            Assert.Equal("第二 次 修改", logs[1].LogMessage);
            Assert.Equal("/a.txt", logs[1].ChangedPaths.Single().Path);
            Assert.Equal(SharpSvn.SvnChangeAction.Modify, logs[1].ChangedPaths.Single().Action);

            Assert.Equal(new long[] { 3, 2, 1 }, this.alice.GetLogByLocalPath(this.a, from, to).Select(l => l.Revision));
            // An author list keeps only alice's revisions; a cap of 1 with no author filter keeps
            // only the newest.
            Assert.Equal(new long[] { 2, 1 }, this.alice.GetLogBySvnPath(this.url + "/a.txt", from, to, new List<string> { "alice" }).Select(l => l.Revision));
            Assert.Equal(new long[] { 3 }, this.alice.GetLogBySvnPath(this.url + "/a.txt", from, to, null, 1).Select(l => l.Revision));
            // A start after the end gives an empty list.
            Assert.Empty(this.alice.GetLogBySvnPath(this.url + "/a.txt", to, from));
        }

        [Fact]
        public void GetLogGivesOneRevision()
        {
            SCCLogInfo log = this.alice.GetLog(this.url, "/a.txt", 2);
            Assert.Equal(2, log.Revision);
            Assert.Equal("alice", log.Author);
            Assert.Equal("第二 次 修改", log.LogMessage);
        }

        [Fact]
        public void DiffByRevisionsDatesAndThePreviousChange()
        {
            // Revisions 3 and 2 give the r2-to-r3 change, so the added line shows as +three.
            Assert.Contains("+three", this.alice.GetDiff(this.url, "/a.txt", 3, 2));

            DateTime first = this.alice.GetFileInfo(this.url, "/a.txt", 1).LastChangeTime;
            string byDates = this.alice.GetDiff(this.url, "/a.txt", first, DateTime.Now);
            Assert.Contains("+two", byDates);
            Assert.Contains("+three", byDates);

            // Both dates are now, yet the diff holds r3's change and not r2's, so with -1 and 3
            // the revision picks the change.
            string previous = this.alice.GetDiff(this.url, "/a.txt", DateTime.Now, DateTime.Now, -1, 3);
            Assert.Contains("+three", previous);
            Assert.DoesNotContain("+two", previous);
        }

        [Fact]
        public void FileInfoOfTheLastChange()
        {
            // Without a revision the info is of the last change, r3 by bob.
            SCCFileInfo info = this.alice.GetFileInfo(this.url, "/a.txt");
            Assert.Equal("bob", info.LastChangeAuthor);
            Assert.Equal(3, info.LastChangeRevision);
            Assert.Equal(SharpSvn.SvnNodeKind.File, info.NodeKind);
            Assert.Equal(new Uri(this.url + "/a.txt"), info.Uri);
            Assert.Equal(new Uri(this.url + "/"), info.RepositoryRoot);
            Assert.Equal("alice", this.alice.GetFileInfo(this.url, "/a.txt", 2).LastChangeAuthor);
            Assert.Equal(this.url + "/sub/f.dym", this.alice.GetFullPath(this.url, "/sub/f.dym"));
        }

        [Fact]
        public void GetAllFileListsTheTreeWithTheFormsApart()
        {
            List<string> files, forms;
            // Files come back as full URLs in no asserted order, hence the sort; the second list
            // holds only the .dym file.
            Assert.True(this.alice.GetAllFile(this.url, out files, out forms));
            Assert.Equal(new[] { this.url + "/a.txt", this.url + "/sub/f.dym" }, files.OrderBy(f => f));
            Assert.Equal(new[] { this.url + "/sub/f.dym" }, forms);
        }

        [Fact]
        public void VersionsInRangeElseTheLatest()
        {
            List<long> revisions;
            // Unlike the logs, these revisions come oldest first.
            Assert.True(this.alice.GetVertion(this.url, "/a.txt", DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), out revisions));
            Assert.Equal(new long[] { 1, 2, 3 }, revisions);
            // A range with no changes returns false and hands back only the latest revision.
            Assert.False(this.alice.GetVertion(this.url, "/a.txt", DateTime.Now.AddHours(1), DateTime.Now.AddHours(2), out revisions));
            Assert.Equal(new long[] { 3 }, revisions);
        }

        [Fact]
        public void RollbackPutsTheRevisionsContentInTheWorkingFile()
        {
            // Get first brings alice's copy from r2 to bob's r3.
            this.alice.Get(new[] { this.a }, "T");
            this.alice.CheckOut(new[] { this.a });
            // Rollback writes r1's text into the working file; the check-in then commits it for
            // bob's new copy to see.
            Assert.True(this.alice.SvnRollback(new List<string> { this.a }, 1));
            Assert.Equal("one\n", File.ReadAllText(this.a));
            this.alice.CheckIn(new[] { this.a }, "back to one");
            ISCCProvider bob = this.server.NewWorkspace(this.url, "bob");
            Assert.Equal("one\n", File.ReadAllText(SvnServerFixture.Local(bob, "a.txt")));
        }
    }
}
