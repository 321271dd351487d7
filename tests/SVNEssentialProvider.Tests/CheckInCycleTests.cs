/*
 * Runs the provider's check-in cycle against a fresh repository per test, with alice's working
 * copy from RepositoryTests and a second copy for bob where another user's lock matters. Files are
 * written straight into a working copy, then added, checked out (locked), checked in, deleted or
 * undone, and each test reads back the status, the server's copy, the remote locks or the log.
 * Making bob's workspace clears the static SvnIDEStatus tables that all providers share.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Kingdee.BOS.VersionControl.Tests
{
    public class CheckInCycleTests : RepositoryTests
    {
        public CheckInCycleTests(SvnServerFixture server)
            : base(server)
        {
        }

        /// <summary>
        /// Adds with the commit flag set, so the file is on the server at once; returns the full
        /// local path.
        /// </summary>
        private string Committed(string name, string text)
        {
            string path = SvnServerFixture.Write(this.alice, name, text);
            this.alice.Add(new[] { path }, true, "add " + name);
            return path;
        }

        [Fact]
        public void StatusFollowsTheCycle()
        {
            string a = SvnServerFixture.Write(this.alice, "a.txt", "one\n");
            Assert.Equal(CheckOutStatus.None, this.alice.GetCheckOutStatus(a));
            // Add without commit only schedules the file, which both status methods then report as
            // CanCheckIn.
            this.alice.Add(new[] { a }, false);
            Assert.Equal(CheckOutStatus.CanCheckIn, this.alice.GetCheckOutStatus(a));
            Assert.Equal(CheckOutStatus.CanCheckIn, this.alice.GetSVNCheckOutStatus(a));
            this.alice.CheckIn(new[] { a }, "add a");
            Assert.Equal(CheckOutStatus.CheckedIn, this.alice.GetCheckOutStatus(a));
            this.alice.CheckOut(new[] { a });
            Assert.Equal(CheckOutStatus.CheckedOutToMe, this.alice.GetCheckOutStatus(a));
            Assert.Equal(CheckOutStatus.CheckedOutToMe, this.alice.GetSVNCheckOutStatus(a));

            ISCCProvider bob = this.server.NewWorkspace(this.url, "bob");
            string b = SvnServerFixture.Write(bob, "a.txt", "one\n");
            // bob's copy of the same path reports Locked while alice holds the lock, by either
            // status method.
            Assert.Equal(CheckOutStatus.Locked, bob.GetCheckOutStatus(b));
            Assert.Equal(CheckOutStatus.Locked, bob.GetSVNCheckOutStatus(b));
        }

        [Fact]
        public void CheckOutLocksAServerFileAndCommitsANewOne()
        {
            string a = this.Committed("a.txt", "one\n");
            string n = SvnServerFixture.Write(this.alice, "n.txt", "new\n");
            // One call mixes a committed file and an unversioned one: the first gets locked, the
            // second gets committed instead, so the folder's remote lock list holds only a.
            this.alice.CheckOut(new[] { a, n });

            ItemCheckOutStatus locked = this.alice.GetAllCheckOutStatusFormRemote(Path.GetDirectoryName(a)).Single();
            Assert.Equal(a, locked.LocalItem);
            Assert.Equal("alice", locked.RemoteLocker);
            Assert.Equal(SvnCustomOperStatus.Locked, locked.RemoteCheckOutStatus);
            Assert.True(this.alice.ServerItemExists(n));
        }

        [Fact]
        public void CheckInReleasesMyLockAndCommitsWithTheComment()
        {
            string a = this.Committed("a.txt", "one\n");
            this.alice.CheckOut(new[] { a });
            File.AppendAllText(a, "two\n");
            // The comment has non-ASCII text and a space, and the log read back over an hour
            // either side of now must give it unchanged.
            this.alice.CheckIn(new[] { a }, "第二 行");
            Assert.Equal(CheckOutStatus.CheckedIn, this.alice.GetCheckOutStatus(a));
            // An empty remote lock list shows that the check-in released alice's lock.
            Assert.Empty(this.alice.GetAllCheckOutStatusFormRemote(Path.GetDirectoryName(a)));
            Assert.Equal("第二 行", this.alice.GetLogBySvnPath(this.url + "/a.txt", DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1))[0].LogMessage);

            string b = SvnServerFixture.Write(this.alice, Path.Combine("sub", "b.txt"), "b\n");
            string form = SvnServerFixture.Write(this.alice, Path.Combine("form", "c.dym"), "<form/>\n");
            // Neither sub nor form is versioned yet; checking in the file alone must also put its
            // folder on the server.
            this.alice.CheckIn(new[] { b }, "new folder");
            this.alice.CheckIn(new[] { form }, "new form");
            Assert.True(this.alice.ServerItemExists(Path.GetDirectoryName(b)));
            Assert.True(this.alice.ServerItemExists(b));
            Assert.True(this.alice.ServerItemExists(form));
            // .dym files have their own status query, which must also give CheckedIn here.
            Assert.Equal(CheckOutStatus.CheckedIn, this.alice.GetDymCheckOutStatus(form));
        }

        [Fact]
        public void AddCommitsAtOnceOrLeavesTheFileAdded()
        {
            string a = this.Committed("a.txt", "one\n");
            string b = SvnServerFixture.Write(this.alice, "b.txt", "b\n");
            string c = SvnServerFixture.Write(this.alice, "c.txt", "c\n");
            // Add with false leaves b scheduled only (not on the server, CanCheckIn), while AddSvn
            // with true commits c.
            this.alice.Add(new[] { b }, false);
            this.alice.AddSvn(new[] { c }, true, "add c");
            Assert.True(this.alice.ServerItemExists(a));
            Assert.False(this.alice.ServerItemExists(b));
            Assert.Equal(CheckOutStatus.CanCheckIn, this.alice.GetCheckOutStatus(b));
            Assert.True(this.alice.ServerItemExists(c));

            string d = SvnServerFixture.Write(this.alice, "d.txt", "d\n");
            string e = SvnServerFixture.Write(this.alice, "e.txt", "e\n");
            this.alice.AddSvn(new[] { d, e }, true, "add d e");
            Assert.True(this.alice.ServerItemExists(d) && this.alice.ServerItemExists(e));

            // Same working copy root as alice's, since a sits at its top, but a wrong password, so
            // the commit inside AddSvn must throw.
            SVNConfiguration wrong = new SVNConfiguration { SVNUser = "alice", SVNPsw = "wrong", SVNUrl = this.url, LocalDir = Path.GetDirectoryName(a) };
            string f = SvnServerFixture.Write(this.alice, "f.txt", "f\n");
            Assert.ThrowsAny<Exception>(() => wrong.CreateSCCProvider().AddSvn(new[] { f }, true, "add f"));
        }

        [Fact]
        public void DeleteRemovesACheckedInFileFromTheServer()
        {
            string a = this.Committed("a.txt", "one\n");
            // Delete with true commits the removal and also removes the local file.
            this.alice.Delete(new[] { a }, true, "delete a");
            Assert.False(this.alice.ServerItemExists(a));
            Assert.False(File.Exists(a));

            string b = this.Committed("b.txt", "b\n");
            // Deleting a file that alice holds locked must still reach the server.
            this.alice.CheckOut(new[] { b });
            this.alice.Delete(new[] { b }, true, "delete b");
            Assert.False(this.alice.ServerItemExists(b));
        }

        [Fact]
        public void UndoRevertsMyEditAndReleasesMyLock()
        {
            string a = this.Committed("a.txt", "one\n");
            this.alice.CheckOut(new[] { a });
            File.AppendAllText(a, "two\n");
            // Undo restores the committed text and drops the lock, so the status returns to
            // CheckedIn.
            this.alice.Undo(new[] { a });
            Assert.Equal("one\n", File.ReadAllText(a));
            Assert.Equal(CheckOutStatus.CheckedIn, this.alice.GetCheckOutStatus(a));
        }

        [Fact]
        public void CanCheckOutExclusivelyIsFalseWhileAnotherUserHoldsALock()
        {
            string a = this.Committed("a.txt", "one\n");
            ISCCProvider bob = this.server.NewWorkspace(this.url, "bob");
            // Local only builds the path in bob's working copy; nothing is written there.
            string b = SvnServerFixture.Local(bob, "a.txt");
            Assert.True(bob.CanCheckOutExclusively(new[] { b }).Successful);
            this.alice.CheckOut(new[] { a });
            // With alice's lock in place bob is refused with the checked-out-by-another-user
            // message, while alice, the holder, still gets success.
            SCCResult result = bob.CanCheckOutExclusively(new[] { b });
            Assert.False(result.Successful);
            Assert.Equal("文件已经被用户\"{0}\"签出", result.Message);
            Assert.True(this.alice.CanCheckOutExclusively(new[] { a }).Successful);
        }

        [Fact]
        public void ServerItemQueries()
        {
            string b = this.Committed(Path.Combine("sub", "b.txt"), "b\n");
            // A committed file in a subfolder exists on the server; a file only written locally
            // does not.
            Assert.True(this.alice.ServerItemExists(b));
            Assert.False(this.alice.ServerItemExists(SvnServerFixture.Write(this.alice, "never.txt", "")));
            Assert.Equal(b, this.alice.GetLocalItemForServerItem(this.url + "/sub/b.txt"));

            SCCItemInfo info = this.alice.GetItemInfo(b);
            Assert.Equal("alice", info.Committer);
            Assert.Equal(this.url + "/sub/b.txt", info.ServerItem);
            // The commit time is compared in UTC, within five minutes before and one minute after
            // now.
            Assert.InRange(info.CommitterTime, DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(1));
            Assert.True(this.alice.CleanUpSvn(((SVNConfiguration)this.alice.Configuration).LocalDir));
        }

        [Fact]
        public void FailuresReachTheCaller()
        {
            string a = this.Committed("a.txt", "one\n");
            this.alice.CheckOut(new[] { a });
            ISCCProvider bob = this.server.NewWorkspace(this.url, "bob");
            string b = SvnServerFixture.Write(bob, "a.txt", "bob's\n");
            // bob's check-in of a file alice holds locked must throw, and the committer stays
            // alice, so nothing of bob's landed.
            Assert.ThrowsAny<Exception>(() => bob.CheckIn(new[] { b }, "bob's"));
            Assert.Equal("alice", bob.GetItemInfo(b).Committer);

            SVNConfiguration wrong = new SVNConfiguration { SVNUser = "alice", SVNPsw = "wrong", SVNUrl = this.url, LocalDir = Path.GetDirectoryName(a) };
            // With a wrong password, Get fails with an exception whose message carries the
            // login-error text.
            Exception error = Assert.ThrowsAny<Exception>(() => wrong.CreateSCCProvider().Get(new[] { a }, "T"));
            Assert.Contains("svn登录信息异常", error.Message);
        }
    }
}
