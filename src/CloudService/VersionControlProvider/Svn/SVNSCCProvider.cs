/*
 * Implements a source-control provider on Subversion through SharpSvn. Initialize builds the
 * single SvnClient and wires up credentials and error translation. After that, status, lock-based
 * check-out, commit-based check-in, add, delete, undo, update, log, diff and file-info calls all
 * run through that client and the stored configuration. When IsCloudApp is set, lock state comes
 * from subscribers of GetRemoteStatus and CustomOperEvent and from the shared
 * SvnIDEStatus.DymStatus and NodeStatus dictionaries, which these methods both read as caches and
 * write back. Local paths map to repository URLs by removing svnConfig.LocalDir and prefixing
 * SVNUrl. Working-copy errors during commit, add and delete go through SvnResolve, which resolves,
 * updates and commits before the operation is retried.
 */
using Kingdee.BOS;
using Kingdee.BOS.Log;
using SharpSvn.Security;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 检出，签入模式
    /// </summary>
    [SCCConfigurationAttribute(ConfigType = typeof(SVNConfiguration), ProviderName = "SVN")]
    public class SVNSCCProvider : ISCCProvider
    {
        #region  public fileds

        /// <summary>
        /// Becomes true only after Initialize completes without an exception, and false again if a
        /// later Initialize call fails.
        /// </summary>
        private bool isInitialized = false;

        /// <summary>
        /// The one client that every operation here uses, apart from the short-lived clients in the
        /// CreateWorkSpace overloads. It is null until Initialize creates it and attaches the error
        /// and authentication handlers.
        /// </summary>
        private SharpSvn.SvnClient svnClient { get; set; }
        /// <summary>
        /// Supplies LocalDir, SVNUrl, SVNUser and SVNPassword to almost every method. It is null
        /// before Initialize, and also after Initialize if that call was given a configuration that
        /// is not an SVNConfiguration.
        /// </summary>
        private SVNConfiguration svnConfig { get; set; }
        private SharpSvn.SvnUriTarget svnUriTarget { get; set; }


        public bool IsInitialized
        {
            get { return this.isInitialized; }
        }

        public SCCResult InitSccResult { get; set; }


        /// <summary>
        /// In cloud mode, first looks in the shared DymStatus cache for any key whose text before
        /// its first dot equals the item's text before its first dot. For example, a cached key
        /// "D:\ws\f.dymx" answers a query for "D:\ws\f.dym", because both give "D:\ws\f". Otherwise
        /// it asks GetCheckOutStatus and caches the answer under the item's full path. CheckOut and
        /// CheckIn clear this cache, and Add rewrites entries of added items.
        /// </summary>
        public CheckOutStatus GetDymCheckOutStatus(string item)
        {
            CheckOutStatus status = CheckOutStatus.None;
            if (this.IsCloudApp)
            {
                // An empty cache or a blank item skips the lookup and goes straight to the full
                // status query.
                if (SvnIDEStatus.DymStatus.Count > 0 && !string.IsNullOrWhiteSpace(item))
                {
                    foreach (var childItem in SvnIDEStatus.DymStatus.Keys)
                    {
                        // Both strings must contain a dot, because Substring with an IndexOf
                        // result of -1 would throw ArgumentOutOfRangeException. Keys or items
                        // without a dot never match by prefix.
                        if (childItem.Contains(".") && item.Contains("."))
                        {
                            if (childItem.Substring(0, childItem.IndexOf(".")) == item.Substring(0, item.IndexOf(".")))
                            {
                                // When the cached text does not parse, TryParse sets status to the
                                // enum's default value, and that value is returned anyway.
                                Enum.TryParse<CheckOutStatus>(SvnIDEStatus.DymStatus[childItem], out status);
                                return status;
                            }
                        }
                    }
                }
            }
            // Reached outside cloud mode and on every cache miss. The computed status is stored
            // even outside cloud mode, and it overwrites any earlier entry for the same path.
            status = this.GetCheckOutStatus(item);
            SvnIDEStatus.DymStatus[item] = status.ToString();
            return status;
        }

        /// <summary>
        /// 获取本地文件资源的锁状态
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public CheckOutStatus GetCheckOutStatus(string item)
        {
            // Cloud mode first tries an exact-key lookup in NodeStatus, which CheckIn and
            // MyRemoteLock keep up to date. If that misses, a non-recursive svn status runs on the
            // item. In cloud mode the server is not asked, and the lock comes from the
            // GetRemoteStatus subscriber. Otherwise the server's remote status and lock decide the
            // result.
            CheckOutStatus checkOutStatus = CheckOutStatus.None;

            if (this.IsCloudApp)
            {
                if (SvnIDEStatus.NodeStatus.Count > 0 && !string.IsNullOrWhiteSpace(item))
                {
                    foreach (var childItem in SvnIDEStatus.NodeStatus.Keys)
                    {
                        // This match is exact, unlike the prefix match in GetDymCheckOutStatus.
                        if (childItem == item)
                        {
                            Enum.TryParse<CheckOutStatus>(SvnIDEStatus.NodeStatus[childItem], out checkOutStatus);
                            return checkOutStatus;
                        }
                    }
                }
            }

            SharpSvn.SvnStatusArgs args = new SharpSvn.SvnStatusArgs();
            SCCGetSvnRemoteStatusEventArgs remoteStatus = null;
            if (this.IsCloudApp)
            {
                // Cloud mode skips the server round trip. The lock owner and operation state come
                // from the handler result passed to GetCloudStatus instead.
                args.RetrieveRemoteStatus = false;
                if (GetRemoteStatus != null)
                {
                    // The handler is expected to fill SvnOperStatus and lockOwner on this object;
                    // the sender passed is null.
                    remoteStatus = new SCCGetSvnRemoteStatusEventArgs() { SvnLocalItem = item };
                    this.GetRemoteStatus(null, remoteStatus);
                }
            }
            else
            {
                args.RetrieveRemoteStatus = true;
            }

            // RetrieveAllEntries makes the callback fire for unchanged files too, so a clean file
            // still yields CheckedIn. Depth Empty limits the query to the item itself.
            args.RetrieveAllEntries = true;
            args.Depth = SharpSvn.SvnDepth.Empty;
            try
            {
                if (this.IsCloudApp)
                {
                    try
                    { 
                    this.svnClient.Status(item, args, (sender, e) =>
                    {
                        // A path that is unversioned or absent locally, with no remote
                        // information, reports None. CheckIn and MyRemoteLock treat None as a file
                        // that must be added first.
                        if (e.RemoteContentStatus == SharpSvn.SvnStatus.None)
                        {
                            if (e.LocalContentStatus == SharpSvn.SvnStatus.None || e.LocalContentStatus == SharpSvn.SvnStatus.NotVersioned)
                            {
                                checkOutStatus = CheckOutStatus.None;
                                return;
                            }
                        }
                        // Any other local state takes its status from the external lock
                        // information alone, not from the working-copy content state.
                        checkOutStatus = this.GetCloudStatus(remoteStatus);
                    });
                }catch { }             
            }
                else
            {
                    // Outside cloud mode, a reported remote change takes precedence over the local
                    // state. Here remoteStatus stays null, so only the SVN lock can override the
                    // content-based status.
                    this.svnClient.Status(item, args, (sender, e) =>
                    {
                        if (e.RemoteContentStatus != SharpSvn.SvnStatus.None)
                        {
                            checkOutStatus = this.ConvertToCheckOutStatus(e.RemoteContentStatus, e.RemoteLock, remoteStatus);
                        }
                        else
                        {
                            checkOutStatus = this.ConvertToCheckOutStatus(e.LocalContentStatus, e.RemoteLock, remoteStatus);
                        }

                    });
                }
            }
            catch (Exception)
            {
            }
            // Any failed status query returns whatever was assigned before the failure. If the
            // callback never ran, that is None.
            return checkOutStatus;
        }

        /// <summary>
        /// Always asks the SVN server, whatever IsCloudApp says, and bypasses both caches and the
        /// GetRemoteStatus event. Delete uses it to see the real SVN lock state. remoteStatus stays
        /// null, so only the SVN lock owner can override the content status.
        /// </summary>
        public CheckOutStatus GetSVNCheckOutStatus(string item)
        {
            CheckOutStatus checkOutStatus = CheckOutStatus.None;
            SharpSvn.SvnStatusArgs args = new SharpSvn.SvnStatusArgs();
            SCCGetSvnRemoteStatusEventArgs remoteStatus = null;
            args.RetrieveRemoteStatus = true;
            args.RetrieveAllEntries = true;
            args.Depth = SharpSvn.SvnDepth.Empty;
            try
            {
                this.svnClient.Status(item, args, (sender, e) =>
                {
                    if (e.RemoteContentStatus != SharpSvn.SvnStatus.None)
                    {
                        checkOutStatus = this.ConvertToCheckOutStatus(e.RemoteContentStatus, e.RemoteLock, remoteStatus);
                    }
                    else
                    {
                        checkOutStatus = this.ConvertToCheckOutStatus(e.LocalContentStatus, e.RemoteLock, remoteStatus);
                    }

                });
            }
            catch (Exception)
            {
            }
            return checkOutStatus;
        }

        /// <summary>
        /// Translates the external handler's result. None and Unlocked start as CheckedIn, and
        /// every other operation state starts as Locked. A non-empty lockOwner then decides between
        /// CheckedOutToMe and Locked by a case-insensitive comparison with SVNUser. For example, a
        /// handler reporting Locked with owner "Dev" gives CheckedOutToMe when SVNUser is "dev".
        /// </summary>
        private CheckOutStatus GetCloudStatus(SCCGetSvnRemoteStatusEventArgs re)
        {
            CheckOutStatus status = CheckOutStatus.None;
            var operStatus = re.SvnOperStatus;
            switch (operStatus)
            {
                case SvnCustomOperStatus.None:
                case SvnCustomOperStatus.Unlocked:
                    status = CheckOutStatus.CheckedIn;
                    break;
                default:
                    status = CheckOutStatus.Locked;
                    break;
            }
            if (re.lockOwner != "")
            {
                if (re.lockOwner.ToLowerInvariant() == this.svnConfig.SVNUser.ToLowerInvariant())
                {
                    status = CheckOutStatus.CheckedOutToMe;
                }
                else
                {
                    status = CheckOutStatus.Locked;
                }
            }
            // Repeats the owner comparison for the Locked state, so a Locked result always ends up
            // as CheckedOutToMe or Locked depending on the owner.
            if (re.SvnOperStatus == SvnCustomOperStatus.Locked)
            {
                if (re.lockOwner.ToLowerInvariant() == this.svnConfig.SVNUser.ToLowerInvariant())
                {
                    status = CheckOutStatus.CheckedOutToMe;
                }
                else
                {
                    status = CheckOutStatus.Locked;
                }
            }
            return status;
        }

        /// <summary>
        /// Maps an SVN content status to a provider status, then lets locks override it in order:
        /// an SVN lock first, then an external Locked report, with the later check winning. For
        /// example, a Normal file starts as CheckedIn and becomes Locked if the SVN lock owner
        /// differs from SVNUser. If that same file is also reported Locked by the handler with
        /// SVNUser as owner, it ends as CheckedOutToMe.
        /// </summary>
        private CheckOutStatus ConvertToCheckOutStatus(SharpSvn.SvnStatus svnStatus, SharpSvn.SvnLockInfo lockInfo, SCCGetSvnRemoteStatusEventArgs remoteStatus)
        {
            CheckOutStatus status = CheckOutStatus.None;
            switch (svnStatus)
            {
                case SharpSvn.SvnStatus.None:
                    status = CheckOutStatus.None;
                    break;
                case SharpSvn.SvnStatus.Conflicted:
                    status = CheckOutStatus.Locked;
                    break;
                case SharpSvn.SvnStatus.Normal:
                    status = CheckOutStatus.CheckedIn;
                    break;
                case SharpSvn.SvnStatus.Deleted:
                    status = CheckOutStatus.Remoted;
                    break;
                case SharpSvn.SvnStatus.Added:
                    status = CheckOutStatus.CanCheckIn;
                    break;
                // A locally modified file still counts as CheckedIn here; only a lock turns it
                // into a checked-out state.
                case SharpSvn.SvnStatus.Modified:
                    status = CheckOutStatus.CheckedIn;
                    break;
                default:
                    status = CheckOutStatus.None;
                    break;
            }

            // The owner comparison ignores case, so "Dev" and "dev" count as the same user.
            if (lockInfo != null)
            {
                if (lockInfo.Owner.ToLowerInvariant() == this.svnConfig.SVNUser.ToLowerInvariant())
                {
                    status = CheckOutStatus.CheckedOutToMe;
                }
                else
                {
                    status = CheckOutStatus.Locked;
                }
            }

            if (remoteStatus != null)
            {
                if (remoteStatus.SvnOperStatus == SvnCustomOperStatus.Locked)
                {
                    if (remoteStatus.lockOwner.ToLowerInvariant() == this.svnConfig.SVNUser.ToLowerInvariant())
                    {
                        status = CheckOutStatus.CheckedOutToMe;
                    }
                    else
                    {
                        status = CheckOutStatus.Locked;
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// 检出
        /// </summary>
        /// <param name="items"></param>
        public void CheckOut(string[] items)
        {
            // Items are processed in order of string length, so a parent folder, whose path is
            // shorter, is locked or added before the files inside it.
            var pass = items.OrderBy(a => a.Length);
            foreach (var item in pass)
            {
                this.MyRemoteLock(item);
            }
            // Clearing the cache forces later GetDymCheckOutStatus calls to re-query, so they see
            // the locks just taken.
            SvnIDEStatus.DymStatus.Clear();
        }

        /// <summary>
        /// 签入
        /// </summary>
        /// <param name="items"></param>
        /// <param name="comment"></param>
        public void CheckIn(string[] items, string comment = "")
        {
            // The keys of commitItems are the paths to commit in one call; the dictionary also
            // removes duplicate ancestors. addItems collects paths whose status is None; these go
            // through Add after the commit.
            Dictionary<string, bool> commitItems = new Dictionary<string, bool>();
            List<string> addItems = new List<string>();
            SharpSvn.SvnCommitArgs svnArgs = new SharpSvn.SvnCommitArgs();
            svnArgs.LogMessage = comment;
            // Depth Empty commits only the listed paths and not the contents of folders. New
            // parent folders must therefore appear in the list themselves, which is what the
            // GetItemsTree step provides.
            svnArgs.Depth = SharpSvn.SvnDepth.Empty;
            foreach (var item in items)
            {
                string extText = System.IO.Path.GetExtension(item);
                CheckOutStatus status = CheckOutStatus.CheckedIn;
                // Files with these two extensions go through the prefix-matching cache lookup; all
                // others use the plain status query.
                if (extText == ".dym" || extText == ".dymx")
                {
                    status = this.GetDymCheckOutStatus(item);
                }
                else
                {
                    status = this.GetCheckOutStatus(item);
                }
                // This branch takes items that are new to the server: checked in or checked out
                // locally but absent remotely, or scheduled for addition. Together with their new
                // ancestors, they join the commit list.
                if ((status == CheckOutStatus.CheckedIn && !this.ServerItemExists(item)) ||
                    (status == CheckOutStatus.CheckedOutToMe && !this.ServerItemExists(item)) ||
                    status == CheckOutStatus.CanCheckIn
                    )
                {
                    List<string> itemsTree = new List<string>();
                    // GetItemsTree walks from the item up to the first folder that already exists
                    // on the server. For "D:\ws\A\B\f.dym", with A and B both new, it collects
                    // f.dym, B and A in that order.
                    this.GetItemsTree(item, itemsTree);

                    // Reversing puts ancestors first, A, B, f.dym, so folders come before their
                    // contents in the commit list.
                    itemsTree.Reverse();
                    foreach (var alli in itemsTree)
                    {
                        // The check skips ancestors that several items share.
                        if (!commitItems.ContainsKey(alli))
                        {
                            commitItems.Add(alli, false);
                        }
                    }
                }
                else if (status == CheckOutStatus.None)
                {
                    addItems.Add(item);
                }
                else
                {
                    // Dictionary.Add throws ArgumentException if the same path was listed twice or
                    // was already added as an ancestor.
                    commitItems.Add(item, false);
                }
            }
            foreach (var item in commitItems)
            {
                // Items already on the server have their server lock released before the commit,
                // so the check-in also ends the check-out.
                if (item.Value == false && this.ServerItemExists(item.Key))
                {
                    this.MyRemoteUnLock(item.Key);
                }
                else if (item.Value == true && !ServerItemExists(item.Key))
                {

                    addItems.Add(item.Key);
                }
            }
            try
            {
                if (commitItems.Count > 0)
                {
                    // One commit call covers every collected path, so they share a single revision
                    // and log message.
                    this.svnClient.Commit(commitItems.Select(c => c.Key).ToArray(), svnArgs);
                }
            }
            catch (Exception error)
            {
                // A working-copy error triggers SvnResolve, which resolves, updates and commits
                // the items itself. The commit is then retried once. If that retry fails with a
                // working-copy error again, CheckInAction keeps retrying on a worker thread with a
                // 3000 ms limit.
                if (error is SharpSvn.SvnWorkingCopyException)
                {
                    bool succ = SvnResolve(commitItems.Select(c => c.Key).ToArray());
                    if (succ)
                    {
                        try
                        {
                            this.svnClient.Commit(commitItems.Select(c => c.Key).ToArray(), svnArgs);
                        }
                        catch (Exception exin)
                        {
                            if (exin is SharpSvn.SvnWorkingCopyException)
                            {
                                Action action = () =>
                                CheckInAction(commitItems.Select(c => c.Key).ToArray(), svnArgs);

                                // A TimeoutException from CallWithTimeout propagates out of
                                // CheckIn, so the status updates and additions below are skipped.
                                CallWithTimeout(action, 3000);

                            }
                            else
                            {
                                throw exin;
                            }

                        }

                    }
                    else
                    {
                        throw error;
                    }
                }
                else
                {
                    // This matches the message prefix that svnClient_SvnError builds for
                    // SvnIllegalTargetException. The code then recovers item by item, adding and
                    // committing each new item, or updating and committing its parent folder
                    // together with the item.
                    if (error.Message.Contains("非法目标!异常代码"))
                    {
                        try
                        {
                            foreach (var item in commitItems.Keys)
                            {
                                // For an item not yet on the server, it adds the item with its
                                // parents and commits it alone. If that fails, it falls back to
                                // updating and committing the parent folder with the item.
                                if (!this.ServerItemExists(item))
                                {
                                    SharpSvn.SvnAddArgs nArgs = new SharpSvn.SvnAddArgs();
                                    nArgs.AddParents = true;
                                    nArgs.Depth = SharpSvn.SvnDepth.Empty;
                                    try
                                    {
                                        this.svnClient.Add(item, nArgs);
                                        this.svnClient.Commit(item, svnArgs);
                                    }
                                    catch
                                    {
                                        List<string> update = new List<string>();
                                        // The parent folder is the text before the last directory
                                        // separator, so the item is expected to be a full path
                                        // containing at least one separator.
                                        update.Add(item.Substring(0, item.LastIndexOf(Path.DirectorySeparatorChar)));
                                        update.Add(item);
                                        this.svnClient.Update(update);
                                        this.svnClient.Commit(update, svnArgs);
                                    }
                                }
                                else
                                {
                                    List<string> update = new List<string>();
                                    update.Add(item.Substring(0, item.LastIndexOf(Path.DirectorySeparatorChar)));
                                    update.Add(item);
                                    this.svnClient.Update(update);
                                    this.svnClient.Commit(update, svnArgs);
                                }
                            }
                        }
                        catch
                        {
                            // If any step of the per-item recovery fails, the original commit
                            // error is thrown, not the recovery error.
                            throw error;
                        }
                    }
                    else
                    {
                        throw error;
                    }
                }

            }
            // After a successful commit in cloud mode, the external handler is told that each file
            // is now unlocked, and NodeStatus records it as CheckedIn. Folders fail the
            // File.Exists test and are skipped.
            if (commitItems.Count > 0)
            {
                foreach (var item in commitItems)
                {

                    if (File.Exists(item.Key))
                    {
                        if (this.IsCloudApp)
                        {
                            if (this.CustomOperEvent != null)
                            {
                                this.CustomOperEvent(null, new SCCCustomOperEventArgs() { SvnLocalItem = item.Key, SvnOperStatus = SvnCustomOperStatus.Unlocked, lockOwner = "" });
                                // This adds or updates the entry; the two branches together act as
                                // an upsert when NodeStatus is not null.
                                if (SvnIDEStatus.NodeStatus != null && !SvnIDEStatus.NodeStatus.Keys.Contains(item.Key))
                                {
                                    SvnIDEStatus.NodeStatus.Add(item.Key, CheckOutStatus.CheckedIn.ToString());
                                }
                                else if (SvnIDEStatus.NodeStatus != null && SvnIDEStatus.NodeStatus.Keys.Contains(item.Key))
                                {
                                    SvnIDEStatus.NodeStatus[item.Key] = CheckOutStatus.CheckedIn.ToString();
                                }
                            }
                        }
                    }

                }
            }
            // Add is called with immediatelyDo true, so it calls CheckIn again on the items it
            // scheduled. Their status is then Added, which maps to CanCheckIn, so they land in the
            // commit list on that second pass.
            if (addItems.Count > 0)
            {
                this.Add(addItems.ToArray(), true, comment);
            }


            // The cache is cleared because the commits and unlocks above have made its entries
            // stale.
            SvnIDEStatus.DymStatus.Clear();
        }

        /// <summary>
        /// Commits the items. On a working-copy error it calls SvnResolve and commits again, and
        /// calls itself again as long as working-copy errors repeat, so only the caller's timeout
        /// ends a persistent failure. When SvnResolve returns false, the method returns without
        /// throwing.
        /// </summary>
        private void CheckInAction(string[] items, SharpSvn.SvnCommitArgs svnArgs)
        {
            try
            {
                this.svnClient.Commit(items, svnArgs);
            }
            catch (Exception exin)
            {
                if (exin is SharpSvn.SvnWorkingCopyException)
                {
                    bool succ = SvnResolve(items);
                    if (succ)
                    {
                        try
                        {
                            this.svnClient.Commit(items, svnArgs);
                        }
                        catch (Exception error1)
                        {
                            if (error1 is SharpSvn.SvnWorkingCopyException)
                            {
                                CheckInAction(items, svnArgs);
                            }
                            else
                            {
                                throw error1;
                            }

                        }

                    }
                }
                else
                {
                    throw exin;
                }

            }
        }

        /// <summary>
        /// svn清理
        /// </summary>
        public void SvnCleanUp()
        {
            // Runs svn cleanup on the whole LocalDir working copy and ignores any failure.
            // CleanUpSvn is the variant that takes a path and reports success.
            try
            {
                this.svnClient.CleanUp(this.svnConfig.LocalDir);
            }
            catch { }
        }

        /// <summary>
        /// Schedules each item that is not yet on the server for addition, non-recursively and with
        /// AddParents so that missing parent folders are added too. Afterwards it either commits at
        /// once through CheckIn or, in cloud mode, reports the items as locked by the current user.
        /// </summary>
        public void Add(string[] items, bool immediatelyDo = true, string comment = "")
        {
            List<string> success = new List<string>();
            foreach (var item in items)
            {
                try
                {
                    // Items already present on the server are not added again, but they still
                    // count as successful and are passed on to CheckIn.
                    if (!this.ServerItemExists(item))
                    {
                        SharpSvn.SvnAddArgs args = new SharpSvn.SvnAddArgs();
                        args.AddParents = true;
                        args.Depth = SharpSvn.SvnDepth.Empty;
                        this.svnClient.Add(item, args);
                    }

                }
                catch (Exception ex)
                {
                    if (ex is SharpSvn.SvnWorkingCopyException)
                    {
                        if (File.Exists(item))
                        {
                            // On a working-copy error for a file that still exists, SvnResolve
                            // runs first, which commits, and the add is then repeated. If
                            // SvnResolve returns false, the original error is thrown.
                            bool succ = SvnResolve(new string[] { item });
                            if (succ)
                            {
                                SharpSvn.SvnAddArgs args = new SharpSvn.SvnAddArgs();
                                args.AddParents = true;
                                args.Depth = SharpSvn.SvnDepth.Empty;
                                this.svnClient.Add(item, args);
                            }
                            else { throw ex; }
                        }
                    }
                    else if (ex is SharpSvn.SvnEntryException)
                    {
                    }
                    else
                    {
                        throw ex;
                    }
                }
                // This is reached after a successful add, after an ignored SvnEntryException, and
                // after a working-copy error on a path that is not an existing file. All of these
                // count as successes.
                success.Add(item);

            }
            // Cached entries for the successful items are set to CanCheckIn, so an immediate
            // status lookup sees them as ready to commit.
            if (SvnIDEStatus.DymStatus != null && SvnIDEStatus.DymStatus.Count > 0)
            {
                foreach (var item in success)
                {
                    if (SvnIDEStatus.DymStatus.Keys.Contains(item))
                    {
                        SvnIDEStatus.DymStatus[item] = CheckOutStatus.CanCheckIn.ToString();
                    }
                }
            }
            if (immediatelyDo)
            {
                if (success.Count > 0)
                {
                    // CheckIn looks up the status again, sees the items as added, and commits them
                    // together with any new ancestor folders.
                    this.CheckIn(success.ToArray(), comment);
                }
                return;
            }
            else
            {
                // With immediatelyDo false, nothing is committed. In cloud mode the handler is
                // told that SVNUser holds each item, which marks the item as checked out to the
                // current user.
                if (success.Count > 0)
                {
                    foreach (var item in success)
                    {
                        if (this.IsCloudApp)
                        {
                            if (this.CustomOperEvent != null)
                            {
                                this.CustomOperEvent(null, new SCCCustomOperEventArgs() { SvnLocalItem = item, SvnOperStatus = SvnCustomOperStatus.Locked, lockOwner = this.svnConfig.SVNUser });
                            }
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Walks upward one folder at a time, adding each path that is new to the server. It stops
        /// at the first path that already exists on the server, or at the first path that no longer
        /// contains LocalDir. For example, with LocalDir "D:\ws" and only "D:\ws\A" on the server,
        /// "D:\ws\A\B\f.dym" yields f.dym and B.
        /// </summary>
        private void GetItemsTree(string sourcePath, List<string> itemsTree)
        {
            if (sourcePath.Contains(this.svnConfig.LocalDir))
            {
                CheckOutStatus status = this.GetCheckOutStatus(sourcePath);
                bool bExist = this.ServerItemExists(sourcePath);
                // This uses the same new-to-server test as CheckIn, so the ancestors collected
                // match the rule applied to the item itself.
                if ((status == CheckOutStatus.CheckedIn && !bExist) || (status == CheckOutStatus.CheckedOutToMe && !bExist) || status == CheckOutStatus.CanCheckIn)
                {
                    itemsTree.Add(sourcePath);
                    // The parent is the text before the last separator, and the recursion
                    // continues from there.
                    this.GetItemsTree(sourcePath.Substring(0, sourcePath.LastIndexOf(Path.DirectorySeparatorChar)), itemsTree);
                }
            }
        }

        /// <summary>
        /// Deletes items from the working copy and from the server. In cloud mode an item not
        /// locked by another user is first reported as unlocked. Only items that exist on the
        /// server and, after any undo, read as CheckedIn or Locked are deleted and committed
        /// together. Other items are skipped without error.
        /// </summary>
        public void Delete(string[] items, bool immediatelyDo = true, string comment = "")
        {
            List<string> success = new List<string>();
            try
            {
                foreach (var item in items)
                {
                    if (this.IsCloudApp)
                    {
                        // The status comes from the cloud lookup; anything other than Locked,
                        // including CheckedOutToMe, causes an unlocked notice to be sent.
                        var c = GetCheckOutStatus(item);
                        if (c != CheckOutStatus.Locked)
                        {
                            this.UnLockOpen(item);
                        }
                    }
                    if (this.ServerItemExists(item))
                    {
                        // This uses the server-side status, so the SVN lock decides the result
                        // even in cloud mode.
                        var status = this.GetSVNCheckOutStatus(item);
                        if (!this.IsCloudApp)
                        {
                            // Outside cloud mode, the user's own lock is released through Undo,
                            // which reverts and unlocks. The status is then read again so the item
                            // can pass the CheckedIn test.
                            if (status == CheckOutStatus.CheckedOutToMe)
                            {
                                //签出人自己删除文件 先进行撤销操作
                                this.Undo(new string[] { item }, true);
                                status = this.GetSVNCheckOutStatus(item);
                            }
                        }
                        // CanCheckIn, CheckedOutToMe, None and the other states leave the item out
                        // of the delete.
                        if (status == CheckOutStatus.CheckedIn || status == CheckOutStatus.Locked)
                        {
                            success.Add(item);
                        }
                    }


                }

                if (success.Count > 0)
                {
                    SharpSvn.SvnDeleteArgs deleteArgs = new SharpSvn.SvnDeleteArgs();
                    // KeepLocal false removes the working file as well as scheduling the deletion.
                    // The commit that follows uses Depth Empty, so only the listed paths are sent.
                    deleteArgs.KeepLocal = false;
                    deleteArgs.LogMessage = "delete！";
                    this.svnClient.Delete(success, deleteArgs);
                    SharpSvn.SvnCommitArgs committArgs = new SharpSvn.SvnCommitArgs();
                    committArgs.LogMessage = comment;
                    committArgs.Depth = SharpSvn.SvnDepth.Empty;
                    this.svnClient.Commit(success, committArgs);
                }
            }
            catch (Exception ex)
            {
                if (ex is SharpSvn.SvnWorkingCopyException)
                {
                    // On a working-copy error, SvnResolve runs on the collected items and the
                    // delete and commit are repeated once. A second failure propagates.
                    bool bs = this.SvnResolve(success.ToArray());
                    if (bs)
                    {
                        SharpSvn.SvnDeleteArgs deleteArgs = new SharpSvn.SvnDeleteArgs();
                        deleteArgs.KeepLocal = false;
                        deleteArgs.LogMessage = "delete！";
                        this.svnClient.Delete(success, deleteArgs);
                        SharpSvn.SvnCommitArgs committArgs = new SharpSvn.SvnCommitArgs();
                        committArgs.LogMessage = comment;
                        committArgs.Depth = SharpSvn.SvnDepth.Empty;
                        this.svnClient.Commit(success, committArgs);
                    }
                    else
                    {
                        throw ex;
                    }
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Reverts the items recursively, discarding local changes, and then releases each item's
        /// server lock when immediatelyDo is true. Every exception is swallowed, so a failed revert
        /// also skips all the unlocks.
        /// </summary>
        public void Undo(string[] items, bool immediatelyDo = true)
        {
            try
            {
                SharpSvn.SvnRevertArgs revertArgs = new SharpSvn.SvnRevertArgs();
                // Depth Infinity means a folder in items is reverted together with everything
                // under it.
                revertArgs.Depth = SharpSvn.SvnDepth.Infinity;

                this.svnClient.Revert(items, revertArgs);
                foreach (var item in items)
                {
                    if (immediatelyDo)
                    {
                        this.MyRemoteUnLock(item);
                    }

                }

            }
            catch { }


        }

        /// <summary>
        /// Breaks the lock on the server, using the repository URI of the working-copy path. Paths
        /// that are not on the server are ignored.
        /// </summary>
        private void MyRemoteUnLock(string path)
        {
            if (this.ServerItemExists(path))
            {
                SharpSvn.SvnUnlockArgs args = new SharpSvn.SvnUnlockArgs();
                this.svnClient.RemoteUnlock(SharpSvn.SvnTools.GetUriFromWorkingCopy(path), args);
            }
        }

        /// <summary>
        /// Only notifies the external handler that the path is unlocked, and only in cloud mode. It
        /// makes no SVN call.
        /// </summary>
        private void UnLockOpen(string path)
        {
            if (this.IsCloudApp)
            {
                if (this.CustomOperEvent != null)
                {
                    this.CustomOperEvent(null, new SCCCustomOperEventArgs() { SvnLocalItem = path, SvnOperStatus = SvnCustomOperStatus.Unlocked, lockOwner = "" });
                }
            }
        }

        /// <summary>
        /// Checks out one path. For a path on the server outside cloud mode, a real SVN lock is
        /// taken first, so the status read afterwards is normally CheckedOutToMe and no event is
        /// raised. In cloud mode no SVN lock is taken; instead the handler is told that SVNUser
        /// holds the path, and NodeStatus records CheckedOutToMe. A path already mine or locked by
        /// another user is left alone.
        /// </summary>
        private void MyRemoteLock(string path)
        {
            if (this.ServerItemExists(path))
            {
                // Cloud mode never takes an SVN lock; the lock exists only through the
                // CustomOperEvent handler.
                if (!IsCloudApp)
                {
                    SharpSvn.SvnLockArgs args = new SharpSvn.SvnLockArgs();
                    this.svnClient.RemoteLock(SharpSvn.SvnTools.GetUriFromWorkingCopy(path), args);
                }
                CheckOutStatus status;
                string extText = System.IO.Path.GetExtension(path);
                if (extText == ".dym" || extText == ".dymx")
                {
                    status = this.GetDymCheckOutStatus(path);
                }
                else
                {
                    status = this.GetCheckOutStatus(path);
                }
                if (status != CheckOutStatus.CheckedOutToMe && status != CheckOutStatus.Locked)
                {
                    if (this.IsCloudApp)
                    {
                        if (this.CustomOperEvent != null)
                        {
                            this.CustomOperEvent(null, new SCCCustomOperEventArgs() { SvnLocalItem = path, SvnOperStatus = SvnCustomOperStatus.Locked, lockOwner = this.svnConfig.SVNUser });
                            if (SvnIDEStatus.NodeStatus != null && !SvnIDEStatus.NodeStatus.Keys.Contains(path))
                            {
                                SvnIDEStatus.NodeStatus.Add(path, CheckOutStatus.CheckedOutToMe.ToString());
                            }
                            else if (SvnIDEStatus.NodeStatus != null && SvnIDEStatus.NodeStatus.Keys.Contains(path))
                            {
                                SvnIDEStatus.NodeStatus[path] = CheckOutStatus.CheckedOutToMe.ToString();
                            }
                        }
                    }
                }

            }
            else
            {
                // A path not on the server goes through the same notification. If its status is
                // None, it is first added and committed through Add with immediatelyDo set, using
                // the fixed English log message.
                CheckOutStatus status;
                string extText = System.IO.Path.GetExtension(path);
                if (extText == ".dym" || extText == ".dymx")
                {
                    status = this.GetDymCheckOutStatus(path);
                }
                else
                {
                    status = this.GetCheckOutStatus(path);
                }
                if (status == CheckOutStatus.None)
                {
                    this.Add(new string[] { path }, true, "Automatically checked in by the system, uncontrolled files");
                }
                // status still holds the value read before the add, so a path that was None still
                // produces the locked notification after the add and commit.
                if (status != CheckOutStatus.CheckedOutToMe && status != CheckOutStatus.Locked)
                {
                    if (this.IsCloudApp)
                    {
                        if (this.CustomOperEvent != null)
                        {
                            this.CustomOperEvent(null, new SCCCustomOperEventArgs() { SvnLocalItem = path, SvnOperStatus = SvnCustomOperStatus.Locked, lockOwner = this.svnConfig.SVNUser });
                            if (SvnIDEStatus.NodeStatus != null && !SvnIDEStatus.NodeStatus.Keys.Contains(path))
                            {
                                SvnIDEStatus.NodeStatus.Add(path, CheckOutStatus.CheckedOutToMe.ToString());
                            }
                            else if (SvnIDEStatus.NodeStatus != null && SvnIDEStatus.NodeStatus.Keys.Contains(path))
                            {
                                SvnIDEStatus.NodeStatus[path] = CheckOutStatus.CheckedOutToMe.ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a local path to its URL and asks the server for info; any failure counts as
        /// absence. With LocalDir "D:\ws", item "D:\ws\a\b.dym" becomes "a\b.dym" and then SVNUrl +
        /// "/a\b.dym".
        /// </summary>
        public bool ServerItemExists(string item)
        {
            SharpSvn.SvnInfoEventArgs re;

            // Replace removes every occurrence of LocalDir, not only a leading one, and a path
            // outside LocalDir passes through unchanged.
            var path = item.Replace(svnConfig.LocalDir, "");
            if (path.StartsWith("\\") || path.StartsWith("/"))
            {
                path = path.Substring(1);

            }
            string itemUrl = this.svnConfig.SVNUrl + "/" + path;
            try
            {
                // Not found, network and authentication failures all end in the catch below, so a
                // false result does not distinguish them.
                this.svnClient.GetInfo(new Uri(itemUrl), out re);
            }
            catch
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Asks the server for the item's canonical URI, removes SVNUrl, converts the slashes and
        /// joins the rest to LocalDir. For example, SVNUrl + "/a/b.dym" becomes "\a\b.dym", then
        /// "a\b.dym", then LocalDir joined with "a\b.dym".
        /// </summary>
        public string GetLocalItemForServerItem(string strServerItem)
        {
            SharpSvn.SvnInfoEventArgs re;
            if (strServerItem == null)
            {
                return "";
            }
            // An empty server path stands for the repository root configured in SVNUrl, so it maps
            // to LocalDir itself.
            if (strServerItem == "")
            {
                return this.svnConfig.LocalDir;
            }
            try
            {
                this.svnClient.GetInfo(new Uri(strServerItem), out re);
                string res = re.Uri.ToString();
                res = res.Replace(this.svnConfig.SVNUrl, "");
                res = res.Replace('/', Path.DirectorySeparatorChar);
                if (res.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    res = res.Substring(1);
                }
                // Any failure, including an invalid URI or an unreachable server, returns an empty
                // string instead of throwing.
                return System.IO.Path.Combine(this.svnConfig.LocalDir, res);
            }
            catch { return ""; }
        }

        public SCCConfiguration Configuration
        {
            get { return this.svnConfig; }
        }

        /// <summary>
        /// Must run before any other member is used. It stores the configuration, creates the
        /// client, and attaches the handlers that supply credentials, reject certificate failures
        /// and translate errors. Any exception, including the NullReferenceException caused by a
        /// configuration of the wrong type, is reported in the returned SCCResult and not thrown.
        /// </summary>
        public SCCResult Initialize(SCCConfiguration cfg)
        {
            try
            {
                this.svnConfig = cfg as SVNConfiguration;
                new SharpSvn.SvnPathTarget(this.svnConfig.LocalDir);
                this.svnUriTarget = new SharpSvn.SvnUriTarget(this.svnConfig.SVNUrl);
                this.svnClient = new SharpSvn.SvnClient();
                // The client reads its SVN configuration from an Svn folder under the temp path
                // rather than from the default location.
                this.svnClient.LoadConfiguration(Path.Combine(Path.GetTempPath(), "Svn"), true);

                // Cached and default credentials are dropped, so only the handler below supplies a
                // user name and password.
                this.svnClient.Authentication.ClearAuthenticationCache();
                this.svnClient.Authentication.Clear();
                // After this, every error the client raises goes through svnClient_SvnError.
                this.svnClient.SvnError += svnClient_SvnError;
                this.svnClient.Authentication.UserNamePasswordHandlers += Authentication_UserNamePasswordHandlers;
                this.svnClient.Authentication.SslServerTrustHandlers += Authentication_SslServerTrustHandlers;

                isInitialized = true;
                return new SCCResult() { Successful = true };
            }
            catch (Exception ex)
            {
                isInitialized = false;
                return new SCCResult() { Successful = false, Message = ex.ToString() };
            }
        }

        /// <summary>
        /// Converts SVN errors into plain Exceptions whose message names the category and carries
        /// the APR error code and detail text. The type tests run top to bottom and the first match
        /// wins, so reordering them changes which message a given exception gets. CheckIn searches
        /// for the illegal-target message text, so that text must keep its current wording.
        /// </summary>
        void svnClient_SvnError(object sender, SharpSvn.SvnErrorEventArgs e)
        {
            if (e.Exception is SharpSvn.SvnAuthenticationException)
            {
                throw new Exception("svn登录信息异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnAuthorizationException)
            {
                throw new Exception("svn授权信息异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnChecksumMismatchException)
            {
                throw new Exception("文件标识码本地与远程不一致!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnClientApiException)
            {
                throw new Exception("svn客户端组件异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnClientBinaryFileException)
            {
                throw new Exception("svn客户端文件异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnClientConfigurationException)
            {
                throw new Exception("svn客户端配置异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnClientException)
            {
                throw new Exception("svn客户端异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnDiffException)
            {
                throw new Exception("svn文件对比异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnDiskFullException)
            {
                throw new Exception("svn磁盘空间不足!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnFileSystemLockException)
            {
                throw new Exception("svn文件系统锁定异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnFileSystemOutOfDateException)
            {
                throw new Exception("svn文件系统已过期!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnIllegalTargetException)
            {
                throw new Exception("非法目标!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnFileSystemException)
            {
                throw new Exception("svn文件系统异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }



            // This message omits the error code and details that every other branch includes.
            if (e.Exception is SharpSvn.SvnRepositoryIOForbiddenException)
            {
                throw new Exception("svn无法进行操作,可能是未授予编辑权限!");
            }
            if (e.Exception is SharpSvn.SvnRepositoryIOException)
            {
                throw new Exception("svn操作异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }
            if (e.Exception is SharpSvn.SvnIOException)
            {
                throw new Exception("svn文件操作异常!异常代码:" + e.Exception.AprErrorCode + "-详细信息:" + e.Exception.Message);
            }

            // An exception that matches none of the tests is rethrown as the original object, so
            // it keeps its SharpSvn type.
            throw e.Exception;
        }

        /// <summary>
        /// Answers every credential prompt with the configured user and password, with no retry
        /// limit or prompt.
        /// </summary>
        void Authentication_UserNamePasswordHandlers(object sender, SharpSvn.Security.SvnUserNamePasswordEventArgs e)
        {
            e.UserName = this.svnConfig.SVNUser;
            e.Password = this.svnConfig.SVNPassword;
        }

        /// <summary>
        /// AcceptedFailures None accepts no certificate failure, and Save false keeps the decision
        /// from being stored.
        /// </summary>
        void Authentication_SslServerTrustHandlers(object ssender, SharpSvn.Security.SvnSslServerTrustEventArgs se)
        {
            se.AcceptedFailures = SharpSvn.Security.SvnCertificateTrustFailures.None;
            se.Save = false;
        }

        /// <summary>
        /// Checks each item with GetCheckOutStatus and fails on the first one that reports Locked.
        /// CheckedOutToMe, CheckedIn and None all pass, so items the current user already holds do
        /// not block the check.
        /// </summary>
        public SCCResult CanCheckOutExclusively(string[] items)
        {
            SCCResult re = new SCCResult();
            foreach (var item in items)
            {
                if (this.GetCheckOutStatus(item) == CheckOutStatus.Locked)
                {
                    re.Successful = false;
                    re.Message = "文件已经被用户\"{0}\"签出";
                    return re;
                }

            }
            re.Successful = true;
            return re;
        }
        /// <summary>
        /// Labels are not supported; this returns true without contacting the server.
        /// </summary>
        public bool Label(string labelName, List<string> items, string comment = "", bool IsRecursion = false)
        {
            return true;
        }
        /// <summary>
        /// versionSpec is not read; the update always targets the default revision. The recursion
        /// type picks the depth: VersionControl updates only the items, Project updates everything
        /// below them, and CurrentFolder updates the files directly inside them. Any other type
        /// keeps the default depth of SvnUpdateArgs.
        /// </summary>
        public SCCResult Get(string[] items, string versionSpec, SCCRecursionType sccRecursionType = SCCRecursionType.VersionControl, OverridePolicy overridePolicy = OverridePolicy.OverrideNone)
        {
            var svnArgs = new SharpSvn.SvnUpdateArgs();
            if (sccRecursionType == SCCRecursionType.VersionControl)
            {
                svnArgs.Depth = SharpSvn.SvnDepth.Empty;
            }
            else if (sccRecursionType == SCCRecursionType.Project)
            {
                svnArgs.Depth = SharpSvn.SvnDepth.Infinity;
            }
            else if (sccRecursionType == SCCRecursionType.CurrentFolder)
            {
                svnArgs.Depth = SharpSvn.SvnDepth.Files;
            }

            // KeepDepth makes the working copy keep its existing depth instead of taking on the
            // depth requested here.
            svnArgs.KeepDepth = true;

            // The caller's overridePolicy is passed through, so OverrideNone makes conflicts take
            // the server version in Update.
            bool bs = Update(this.svnClient, items, svnArgs, overridePolicy);


            return new SCCResult() { Successful = bs };

        }

        /// <summary>
        /// Maps the recursion type the same way as the overload above, but always passes
        /// OverrideAll and ignores the overridePolicy parameter.
        /// </summary>
        public SCCResult Get(string[] items, SCCRecursionType sccRecursionType = SCCRecursionType.VersionControl, OverridePolicy overridePolicy = OverridePolicy.OverrideNone)
        {
            var svnArgs = new SharpSvn.SvnUpdateArgs();
            if (sccRecursionType == SCCRecursionType.VersionControl)
            {
                svnArgs.Depth = SharpSvn.SvnDepth.Empty;
            }
            else if (sccRecursionType == SCCRecursionType.Project)
            {
                svnArgs.Depth = SharpSvn.SvnDepth.Infinity;
            }
            else if (sccRecursionType == SCCRecursionType.CurrentFolder)
            {
                svnArgs.Depth = SharpSvn.SvnDepth.Files;
            }

            svnArgs.KeepDepth = true;

            bool bs = Update(this.svnClient, items, svnArgs, OverridePolicy.OverrideAll);


            return new SCCResult() { Successful = bs };

        }

        /// <summary>
        /// 获取更新
        /// </summary>
        /// <param name="item"></param>
        private bool Update(SharpSvn.SvnClient client, string[] items, SharpSvn.SvnUpdateArgs svnArgs, OverridePolicy overridePolicy = OverridePolicy.OverrideAll)
        {
            // Each Get call builds fresh args, so these handlers are attached exactly once per
            // update. For OverrideNone, a conflict is settled by taking the repository version.
            // For other policies, no choice is set here. The Conflicting event fires for every
            // conflict either way.
            svnArgs.Conflict += new EventHandler<SharpSvn.SvnConflictEventArgs>((s, e) =>
            {
                if (overridePolicy == OverridePolicy.OverrideNone)
                {
                    e.Choice = SharpSvn.SvnAccept.Theirs;
                }

                if (Conflicting != null)
                {
                    Conflicting(this, new SCCConflictArgs() { ItemInfo = new SCCItemInfo() { LocalItem = e.MyFile } });
                }
            });
            svnArgs.Notify += new EventHandler<SharpSvn.SvnNotifyEventArgs>((s, e) =>
            {
                // Only completion and skipped-conflict notifications reach Getting; per-file add,
                // update and delete notifications are dropped.
                if (e.Action == SharpSvn.SvnNotifyAction.UpdateCompleted
                    || e.Action == SharpSvn.SvnNotifyAction.SkipConflicted)
                {
                    if (Getting != null)
                    {
                        Getting(
                            this,
                            new SCCGettingEventArgs()
                            {
                                Status = ConvertToUpdateStatus(e.Action),
                                ChangeType = ConvertToChangeType(e.ContentState),
                                ItemInfo = new SCCItemInfo() { LocalItem = e.FullPath }
                            });
                    }
                }
            });
            svnArgs.Progress += svnArgs_Progress;
            // The result is the bool returned by SvnClient.Update; exceptions from the update are
            // not caught here.
            return client.Update(items, svnArgs);
        }

        /// <summary>
        /// Only a Changed content state maps to a known type, Adding; every other state becomes
        /// Unknown.
        /// </summary>
        private SCCChangeType ConvertToChangeType(SharpSvn.SvnNotifyState type)
        {
            switch (type)
            {
                case SharpSvn.SvnNotifyState.Changed:
                    return SCCChangeType.Adding;
                case SharpSvn.SvnNotifyState.Conflicted:
                    return SCCChangeType.Unknown;
                case SharpSvn.SvnNotifyState.Merged:
                default:
                    return SCCChangeType.Unknown;
            }
        }

        private UpdateStatus ConvertToUpdateStatus(SharpSvn.SvnNotifyAction act)
        {
            switch (act)
            {
                case SharpSvn.SvnNotifyAction.UpdateCompleted:
                    return UpdateStatus.OK;
                case SharpSvn.SvnNotifyAction.SkipConflicted:
                    return UpdateStatus.Conflict;
                case SharpSvn.SvnNotifyAction.Delete:
                    return UpdateStatus.Delete;
                default:
                    return UpdateStatus.Unknown;
            }
        }

        private void svnArgs_Progress(object sender, SharpSvn.SvnProgressEventArgs e)
        {
        }


        /// <summary>
        /// Uses the same local-path-to-URL mapping as ServerItemExists and fills the server path,
        /// last author and last change time. verSpec is not read, so the info always describes the
        /// default revision. If the lookup fails, the result carries only LocalItem.
        /// </summary>
        public SCCItemInfo GetItemInfo(string item, string verSpec)
        {
            SCCItemInfo itemInfo = new SCCItemInfo();
            itemInfo.LocalItem = item;
            SharpSvn.SvnInfoEventArgs info;
            var path = item.Replace(svnConfig.LocalDir, "");
            if (path.StartsWith("\\") || path.StartsWith("/"))
            {
                path = path.Substring(1);

            }
            string itemUrl = this.svnConfig.SVNUrl + "/" + path;

            try
            {
                this.svnClient.GetInfo(new Uri(itemUrl), out info);
                itemInfo.ServerItem = info.FullPath;

                var authorName = info.LastChangeAuthor;
                // A leading "rd_" is removed from the author name, so "rd_xyz" is reported as
                // "xyz".
                if (authorName.StartsWith("rd_"))
                {
                    authorName = authorName.Substring(3);
                }
                itemInfo.Committer = authorName;
                itemInfo.CommitterTime = info.LastChangeTime;
            }
            catch
            {
                return itemInfo;
            }

            return itemInfo;

        }

        public virtual SCCItemInfo GetItemInfo(string item)
        {
            return GetItemInfo(item, string.Empty);
        }

        /// <summary>
        /// Like the other Label overload, this returns true without contacting the server.
        /// </summary>
        public bool Label(string labelName, List<string> items, string verSpec, string comment = "", bool IsRecursion = false)
        {
            return true;
        }

        /// <summary>
        /// Returns "D" followed by the current local time, formatted by the current culture, so the
        /// text varies with machine settings.
        /// </summary>
        public string GetNowVersionSpec()
        {
            return "D" + DateTime.Now.ToString();
        }

        public event EventHandler<SCCGettingEventArgs> Getting;
        public event EventHandler<SCCConflictArgs> Conflicting;

        /// <summary>
        /// Checks out remoteUri at HEAD into localDir, using a temporary client that carries the
        /// current user's credentials. It returns a new configuration for that working copy, which
        /// copies the user, password, computer and override policy. With downloadFile, the whole
        /// tree is fetched; otherwise only the empty top folder is created.
        /// </summary>
        public SCCConfiguration CreateWorkSpace(string remoteUri, string localDir, string wpName, bool downloadFile = false)
        {

            Uri uri = new Uri(remoteUri);
            var tempConfig = this.svnConfig;

            var tempLocalConfig = new SVNConfiguration()
            {
                Computer = tempConfig.Computer,
                DefaultOverridePolicy = tempConfig.DefaultOverridePolicy,
                LocalDir = localDir,
                SVNPsw = tempConfig.SVNPassword,
                SVNUrl = remoteUri,
                SVNUser = tempConfig.SVNUser
            };
            using (SharpSvn.SvnClient client = new SharpSvn.SvnClient())
            {
                client.Authentication.ClearAuthenticationCache();
                client.Authentication.Clear();
                // The main client's cached credentials are also cleared here, and its handlers are
                // attached again on every call.
                this.svnClient.Authentication.ClearAuthenticationCache();
                this.svnClient.Authentication.Clear();
                this.svnClient.Authentication.UserNamePasswordHandlers += Authentication_UserNamePasswordHandlers;
                this.svnClient.Authentication.SslServerTrustHandlers += Authentication_SslServerTrustHandlers;
                // The temporary client answers prompts with the current configuration's
                // credentials and rejects certificate failures, just like the main client.
                client.Authentication.UserNamePasswordHandlers += (s, e) =>
                {
                    e.UserName = tempConfig.SVNUser;
                    e.Password = tempConfig.SVNPassword;
                };
                client.Authentication.SslServerTrustHandlers += (ssender, se) =>
                {
                    se.AcceptedFailures = SharpSvn.Security.SvnCertificateTrustFailures.None;
                    se.Save = false;
                };
                SharpSvn.SvnCheckOutArgs svnArgs = new SharpSvn.SvnCheckOutArgs();
                svnArgs.Depth = SharpSvn.SvnDepth.Infinity;
                svnArgs.Revision = SharpSvn.SvnRevision.Head;
                if (downloadFile)
                {

                    client.CheckOut(uri, localDir, svnArgs);
                }
                else
                {
                    // Depth Empty creates the working-copy root without any files or subfolders.
                    svnArgs.Depth = SharpSvn.SvnDepth.Empty;
                    client.CheckOut(uri, localDir, svnArgs);
                }


            }
            return tempLocalConfig;
        }

        /// <summary>
        /// 自定义操作状态 以外部的方法实现具体逻辑操作
        /// </summary>
        public event EventHandler<SCCCustomOperEventArgs> CustomOperEvent;

        /// <summary>
        /// 是否为云(云端执行服务器逻辑操作)
        /// </summary>
        public bool IsCloudApp { get; set; }

        /// <summary>
        /// 获取SVN服务器的锁状态事件
        /// </summary>
        public event EventHandler<SCCGetSvnRemoteStatusEventArgs> GetRemoteStatus;

        /// <summary>
        /// Runs a recursive server status under item and returns one entry for each path that holds
        /// an SVN lock, together with the lock owner. If the status query fails, the entries
        /// collected before the failure are returned.
        /// </summary>
        public List<ItemCheckOutStatus> GetAllCheckOutStatusFormRemote(string item)
        {
            List<ItemCheckOutStatus> myItemStatus = new List<ItemCheckOutStatus>();
            SharpSvn.SvnStatusArgs args = new SharpSvn.SvnStatusArgs();
            args.RetrieveRemoteStatus = true;
            args.RetrieveAllEntries = true;
            args.Depth = SharpSvn.SvnDepth.Infinity;
            try
            {
                this.svnClient.Status(item, args, (sender, e) =>
                {
                    if (e.RemoteLock != null)
                    {
                        myItemStatus.Add(new ItemCheckOutStatus()
                        {
                            LocalItem = e.Path,
                            RemoteCheckOutStatus = SvnCustomOperStatus.Locked,
                            RemoteLocker = e.RemoteLock.Owner
                        });
                    }
                });
            }
            catch
            {
            }
            return myItemStatus;
        }

        /// <summary>
        /// 获取SVN指定时间范围内的日志
        /// </summary>
        /// <param name="svnPath">SVN路径</param>
        /// <param name="startDateTime">开始时间</param>
        /// <param name="endDateTime">结束时间</param>
        /// <param name="author">人员</param>
        /// <param name="count">条数</param>
        /// <returns></returns>
        public List<SCCLogInfo> GetLogBySvnPath(string svnPath, DateTime startDateTime, DateTime endDateTime, List<string> author = null, int count = 200)
        {
            // The path is used directly as a repository URL.
            return GetLog(svnPath, startDateTime, endDateTime, true, author, count);
        }
        /// <summary>
        /// 获取SVN指定时间范围内的日志
        /// </summary>
        /// <param name="svnPath">客户端路径</param>
        /// <param name="startDateTime">开始时间</param>
        /// <param name="endDateTime">结束时间</param>
        /// <param name="author">人员</param>
        /// <param name="count">条数</param>
        /// <returns></returns>
        public List<SCCLogInfo> GetLogByLocalPath(string svnPath, DateTime startDateTime, DateTime endDateTime, List<string> author = null, int count = 200)
        {
            // The local working-copy path is converted to its repository URL inside GetLog.
            return GetLog(svnPath, startDateTime, endDateTime, false, author, count);
        }
        /// <summary>
        /// 获取制定时间、范围的日志
        /// </summary>
        /// <param name="svnPath"></param>
        /// <param name="startDateTime"></param>
        /// <param name="endDateTime"></param>
        /// <param name="isSvnPath"></param>
        /// <param name="author"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private List<SCCLogInfo> GetLog(string svnPath, DateTime startDateTime, DateTime endDateTime, bool isSvnPath, List<string> author = null, int count = 200)
        {
            // Reads the log between two dates and returns the newest entries first, optionally
            // filtered by author, with at most count entries. An inverted date range and any query
            // failure both return an empty list.
            List<SCCLogInfo> logs = new List<SCCLogInfo>();
            if (startDateTime > endDateTime)
            {
                return logs;
            }
            // Date revisions are resolved on the server to the revisions in effect at those times.
            SharpSvn.SvnRevisionRange range = new SharpSvn.SvnRevisionRange(new SharpSvn.SvnRevision(startDateTime), new SharpSvn.SvnRevision(endDateTime));
            Collection<SharpSvn.SvnLogEventArgs> ce = new Collection<SharpSvn.SvnLogEventArgs>();

            try
            {
                if (isSvnPath)
                {
                    this.svnClient.GetLog(new Uri(svnPath), new SharpSvn.SvnLogArgs(range), out ce);
                }
                else
                {
                    this.svnClient.GetLog(this.svnClient.GetUriFromWorkingCopy(svnPath), new SharpSvn.SvnLogArgs(range), out ce);
                }
            }
            catch (Exception)
            {
                return logs;
            }
            var list = ce.OrderByDescending(a => a.Time).ToList();
            List<SharpSvn.SvnLogEventArgs> filterlist = new List<SharpSvn.SvnLogEventArgs>();
            // Each filter string is a substring match. An entry whose author contains several
            // filter strings is added once for each match, so it can appear more than once.
            if (author != null && author.Count > 0)
            {
                foreach (var item in author)
                {
                    var listAuther = list.Where(e => e.Author != null && e.Author.Contains(item)).ToList();
                    filterlist.AddRange(listAuther);
                }
                // After filtering, the list is sorted again and trimmed to count. For example, 500
                // matching entries with count 200 keep the 200 newest.
                list = filterlist.OrderByDescending(a => a.Time).Take(count).ToList();
            }
            else
            {
                list = list.Take(count).ToList();
            }
            foreach (var item in list)
            {
                if (item.ChangedPaths == null)
                {
                    // A null ChangedPaths is treated as lack of permission: the entry is returned
                    // with a fixed message instead of its log text.
                    logs.Add(new SCCLogInfo()
                    {
                        ChangedPaths = null,
                        LogMessage = "暂无权限查看该日志",
                        Revision = item.Revision,
                        Time = DateTime.Parse(item.Time.ToString()).ToLocalTime(),
                        Author = item.Author,
                    });
                }
                else
                {
                    // Each changed path is copied field by field into an SCCChangeItem.
                    List<SCCChangeItem> paths = new List<SCCChangeItem>();
                    foreach (var path in item.ChangedPaths)
                    {
                        paths.Add(new SCCChangeItem()
                        {
                            Action = path.Action,
                            ContentModified = path.ContentModified,
                            CopyFromPath = path.CopyFromPath,
                            CopyFromRevision = path.CopyFromRevision,
                            NodeKind = path.NodeKind,
                            Path = path.Path,
                            PropertiesModified = path.PropertiesModified,
                            RepositoryPath = path.RepositoryPath
                        });
                    }
                    // The time is formatted and parsed again, which drops fractions of a second
                    // and yields a value of unspecified kind. ToLocalTime treats that value as
                    // UTC.
                    logs.Add(new SCCLogInfo()
                    {
                        ChangedPaths = paths,
                        LogMessage = item.LogMessage,
                        Revision = item.Revision,
                        Time = DateTime.Parse(item.Time.ToString()).ToLocalTime(),
                        Author = item.Author,
                    });
                }

            }
            return logs;
        }

        /// <summary>
        /// 获取SVN指定版本的日志
        /// </summary>
        /// <param name="respUrl">服务器路径</param>
        /// <param name="svnFilePath">SVN路径</param>
        /// <param name="rivision">修订版本</param>
        /// <returns></returns>
        public SCCLogInfo GetLog(string respUrl, string svnFilePath, long rivision)
        {
            // Builds the full URL with GetFullPath and reads the log of exactly one revision.
            // Nothing is caught here, so query failures reach the caller, and so does a revision
            // with no log entry, because item is then null.
            svnFilePath = GetFullPath(respUrl, svnFilePath);
            SharpSvn.SvnRevisionRange range = new SharpSvn.SvnRevisionRange(new SharpSvn.SvnRevision(rivision), new SharpSvn.SvnRevision(rivision));
            Collection<SharpSvn.SvnLogEventArgs> ce = new Collection<SharpSvn.SvnLogEventArgs>();
            this.svnClient.GetLog(new Uri(svnFilePath), new SharpSvn.SvnLogArgs(range), out ce);
            SCCLogInfo log = new SCCLogInfo();
            var item = ce.FirstOrDefault();
            if (item.ChangedPaths == null)
            {
                log.ChangedPaths = null;
                log.LogMessage = "暂无权限查看该日志";
                log.Revision = item.Revision;
                log.Time = DateTime.Parse(item.Time.ToString()).ToLocalTime();
                log.Author = item.Author;
            }
            else
            {
                // For entries with changed paths, the time is copied without the local-time
                // conversion applied in the other branch.
                log.Author = item.Author;
                log.Time = item.Time;
                log.Revision = item.Revision;
                log.LogMessage = item.LogMessage;
            }
            return log;
        }
        /// <summary>
        /// 查询服务器文件签出人
        /// </summary>
        /// <param name="item">服务器路径</param>
        /// <returns>签出人</returns>
        public string SearchCheckOutUser(string item)
        {
            // Asks only the GetRemoteStatus subscriber, never the SVN server. An empty string
            // means there is no subscriber, no owner, or the handler threw.
            SCCGetSvnRemoteStatusEventArgs remoteStatus = new SCCGetSvnRemoteStatusEventArgs();
            try
            {
                if (GetRemoteStatus != null)
                {
                    remoteStatus = new SCCGetSvnRemoteStatusEventArgs() { SvnLocalItem = item };
                    this.GetRemoteStatus(null, remoteStatus);
                    if (!string.IsNullOrEmpty(remoteStatus.lockOwner))
                    {
                        return remoteStatus.lockOwner;
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }
        /// <summary>
        /// svn清理
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool CleanUpSvn(string path)
        {
            // Runs svn cleanup on the given path and returns false instead of throwing when
            // cleanup fails.
            try
            {
                this.svnClient.CleanUp(path);
                return true;
            }
            catch { }
            return false;
        }

        public string GetDiff(string respUrl, string svnPath, DateTime startTime, DateTime EndTime)
        {
            // Passing -2 as the start revision makes the main overload use the time range; the end
            // revision of 0 is then ignored.
            return GetDiff(respUrl, svnPath, startTime, EndTime, -2, 0);
        }

        public string GetDiff(string respUrl, string svnPath, long EndRevision, long startRevision)
        {
            var now = DateTime.Now;
            // The arguments are reordered, so the revision given second here becomes the start
            // revision. Both times are the current moment and matter only when that start revision
            // is below -1.
            return GetDiff(respUrl, svnPath, now, now, startRevision, EndRevision);
        }

        /// <summary>
        /// Returns a unified diff as UTF-8 text. A start revision of 0 or more diffs start against
        /// EndRevision. A start of -1 diffs the file's previous version against EndRevision. Any
        /// other negative value diffs the two times. No difference and any failure both give an
        /// empty string.
        /// </summary>
        public string GetDiff(string respUrl, string svnFilePath, DateTime startTime, DateTime endTime, long startRevision, long EndRevision)
        {
            try
            {

                svnFilePath = GetFullPath(respUrl, svnFilePath);
                SharpSvn.SvnTarget st = SharpSvn.SvnTarget.FromUri(new Uri(svnFilePath));
                SharpSvn.SvnRevisionRange range = null;
                if (startRevision >= 0)
                {
                    range = new SharpSvn.SvnRevisionRange(new SharpSvn.SvnRevision(startRevision), new SharpSvn.SvnRevision(EndRevision));
                }
                else if (startRevision == -1)
                {
                    Collection<SharpSvn.SvnFileVersionEventArgs> fileVertions = new Collection<SharpSvn.SvnFileVersionEventArgs>();
                    this.svnClient.GetFileVersions(st, out fileVertions);
                    // Finds the latest version before EndRevision. For file versions 3, 7 and 12
                    // with EndRevision 12, two earlier versions exist, so the range is 7 to 12.
                    // For versions 5 and 12, only one earlier version exists, so the range falls
                    // back to 11 to 12.
                    if (fileVertions.Where(c => c.Revision < EndRevision).Count() > 1)
                    {
                        var args = fileVertions.Where(c => c.Revision < EndRevision).OrderByDescending(c => c.Revision).FirstOrDefault();
                        range = new SharpSvn.SvnRevisionRange(new SharpSvn.SvnRevision(args.Revision), new SharpSvn.SvnRevision(EndRevision));
                    }
                    else
                    {
                        range = new SharpSvn.SvnRevisionRange(new SharpSvn.SvnRevision(EndRevision - 1), new SharpSvn.SvnRevision(EndRevision));
                    }
                }
                else
                {
                    range = new SharpSvn.SvnRevisionRange(new SharpSvn.SvnRevision(startTime), new SharpSvn.SvnRevision(endTime));
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    // IgnoreContentType makes SVN produce a text diff even for files whose type
                    // marks them as binary.
                    this.svnClient.Diff(st, range, new SharpSvn.SvnDiffArgs() { IgnoreContentType = true }, stream);
                    if (stream.Length > 0)
                    {
                        byte[] buffer = stream.ToArray();
                        string strOperateDifference = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                        return strOperateDifference;
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads repository info for one path at a revision; the default -1 leaves the revision
        /// unset. Every field is copied into an SCCFileInfo. No entries gives an empty result
        /// object, and any exception returns null.
        /// </summary>
        public SCCFileInfo GetFileInfo(string respUrl, string svnPath, long revision = -1)
        {
            var result = new SCCFileInfo();
            try
            {
                svnPath = GetFullPath(respUrl, svnPath);
                SharpSvn.SvnTarget st = SharpSvn.SvnTarget.FromUri(new Uri(svnPath));
                Collection<SharpSvn.SvnInfoEventArgs> ce = new Collection<SharpSvn.SvnInfoEventArgs>();
                var args = new SharpSvn.SvnInfoArgs();
                if (revision > -1)
                {
                    args.Revision = new SharpSvn.SvnRevision(revision);
                }
                this.svnClient.GetInfo(st, args, out ce);
                if (ce.Count > 0)
                {
                    var item = ce.FirstOrDefault();
                    result.LastChangeAuthor = item.LastChangeAuthor;
                    result.LastChangeRevision = item.LastChangeRevision;
                    result.LastChangeTime = item.LastChangeTime;
                    result.RepositorySize = item.RepositorySize;
                    result.Revision = item.Revision;
                    result.ChangeList = item.ChangeList;
                    result.Checksum = item.Checksum;
                    result.Conflicted = item.Conflicted;
                    result.ConflictNew = item.ConflictNew;
                    result.ConflictOld = item.ConflictOld;
                    result.ConflictWork = item.ConflictWork;
                    result.ContentTime = item.ContentTime;
                    result.CopyFromRevision = item.CopyFromRevision;
                    result.CopyFromUri = item.CopyFromUri;
                    result.FullPath = item.FullPath;
                    result.HasLocalInfo = item.HasLocalInfo;
                    result.NodeKind = item.NodeKind;
                    result.Path = item.Path;
                    result.PropertyEditFile = item.PropertyEditFile;
                    result.RepositoryId = item.RepositoryId;
                    result.RepositoryIdValue = item.RepositoryIdValue;
                    result.RepositoryRoot = item.RepositoryRoot;
                    result.Uri = item.Uri;
                    result.WorkingCopySize = item.WorkingCopySize;
                }
                return result;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取SVN全路径
        /// </summary>
        /// <param name="respUrl"></param>
        /// <param name="svnPath"></param>
        /// <returns></returns>
        public string GetFullPath(string respUrl, string svnPath)
        {
            // A path that does not start with "http" is treated as relative to the repository root
            // of respUrl. "https" URLs also pass this test and are returned unchanged.
            if (!svnPath.StartsWith("http"))
            {
                var uri = this.svnClient.GetRepositoryRoot(new Uri(respUrl));
                var respUrls = uri.OriginalString;
                // The root's last character is dropped before the path is appended. A root string
                // ending in "/" joined with "/trunk/a.dym" therefore gives exactly one slash
                // between them.
                svnPath = respUrls.Substring(0, respUrls.Length - 1) + svnPath;
            }
            return svnPath;
        }
        /// <summary>
        /// 获取服务器文件夹下的所有文件
        /// </summary>
        /// <param name="svnPath"></param>
        /// <param name="allfile"></param>
        /// <returns></returns>
        public bool GetAllFile(string svnPath, out List<string> allfile, out List<string> allDymFile)
        {
            // Fills both lists by walking the server tree under svnPath. It returns false on the
            // first failure, leaving the entries gathered up to that point in the lists.
            allfile = new List<string>();
            allDymFile = new List<string>();
            try
            {
                GetFiles(svnPath, allfile, allDymFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lists a server folder and recurses into each subfolder. Every file URL goes into
        /// allfileList, and those ending exactly in ".dym" also go into dymFileList. The extension
        /// test is case-sensitive and excludes ".dymx".
        /// </summary>
        public void GetFiles(string svnPath, List<string> allfileList, List<string> dymFileList)
        {
            SharpSvn.SvnTarget st = SharpSvn.SvnTarget.FromUri(new Uri(svnPath));
            Collection<SharpSvn.SvnListEventArgs> listItems = new Collection<SharpSvn.SvnListEventArgs>();
            this.svnClient.GetList(st, out listItems);
            string url;
            foreach (var item in listItems)
            {
                url = item.Uri.OriginalString;
                // The listing includes the folder itself, and its URL may end with a slash. Both
                // forms are compared with svnPath so the folder does not recurse into itself
                // forever.
                if (svnPath != url.Substring(0, url.Length - 1) && svnPath != url)
                {
                    if (item.Entry.NodeKind == SharpSvn.SvnNodeKind.File)
                    {
                        allfileList.Add(item.Uri.OriginalString);

                        if (Path.GetExtension(item.Uri.OriginalString) == ".dym")
                        {
                            dymFileList.Add(item.Uri.OriginalString);
                        }
                    }
                    if (item.Entry.NodeKind == SharpSvn.SvnNodeKind.Directory)
                    {
                        GetFiles(item.Uri.OriginalString, allfileList, dymFileList);
                    }
                }

            }
        }

        /// <summary>
        /// Collects the revisions of the file whose commit time lies within the two times and
        /// returns true. If none match, the list gets the newest revision and the method returns
        /// false. Any failure, including a file with no versions at all, also returns false.
        /// </summary>
        public bool GetVertion(string respUrl, string svnFilePath, DateTime startTime, DateTime endTime, out List<long> vertionList)
        {
            vertionList = new List<long>();
            try
            {
                svnFilePath = GetFullPath(respUrl, svnFilePath);
                SharpSvn.SvnTarget st = SharpSvn.SvnTarget.FromUri(new Uri(svnFilePath));
                Collection<SharpSvn.SvnFileVersionEventArgs> ce = new Collection<SharpSvn.SvnFileVersionEventArgs>();
                this.svnClient.GetFileVersions(st, out ce);
                var vertions = ce.Where(c => c.Time >= startTime && c.Time <= endTime).ToList();
                if (vertions.Count > 0)
                {
                    foreach (var item in vertions)
                    {
                        vertionList.Add(item.Revision);
                    }
                    return true;
                }
                // The fallback revision is the newest by commit time, regardless of the range, so
                // callers still have one version to show.
                vertionList.Add(ce.OrderByDescending(c => c.Time).FirstOrDefault().Revision);
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks out remoteUri at HEAD with a temporary client, like the other CreateWorkSpace
        /// overload, but the recursion type sets the depth. VersionControl gives an empty folder,
        /// Project the full tree, and CurrentFolder the immediate files and folders. Any other type
        /// keeps the default depth.
        /// </summary>
        public SCCConfiguration CreateWorkSpace(string remoteUri, string localDir, string wpName, SCCRecursionType sccRecursionType = SCCRecursionType.VersionControl)
        {
            Uri uri = new Uri(remoteUri);
            var tempConfig = this.svnConfig;

            var tempLocalConfig = new SVNConfiguration()
            {
                Computer = tempConfig.Computer,
                DefaultOverridePolicy = tempConfig.DefaultOverridePolicy,
                LocalDir = localDir,
                SVNPsw = tempConfig.SVNPassword,
                SVNUrl = remoteUri,
                SVNUser = tempConfig.SVNUser
            };
            using (SharpSvn.SvnClient client = new SharpSvn.SvnClient())
            {
                client.Authentication.ClearAuthenticationCache();
                client.Authentication.Clear();
                this.svnClient.Authentication.ClearAuthenticationCache();
                this.svnClient.Authentication.Clear();
                this.svnClient.Authentication.UserNamePasswordHandlers += Authentication_UserNamePasswordHandlers;
                this.svnClient.Authentication.SslServerTrustHandlers += Authentication_SslServerTrustHandlers;
                client.Authentication.UserNamePasswordHandlers += (s, e) =>
                {
                    e.UserName = tempConfig.SVNUser;
                    e.Password = tempConfig.SVNPassword;
                };
                client.Authentication.SslServerTrustHandlers += (ssender, se) =>
                {
                    se.AcceptedFailures = SharpSvn.Security.SvnCertificateTrustFailures.None;
                    se.Save = false;
                };
                SharpSvn.SvnCheckOutArgs svnArgs = new SharpSvn.SvnCheckOutArgs();
                if (sccRecursionType == SCCRecursionType.VersionControl)
                {
                    svnArgs.Depth = SharpSvn.SvnDepth.Empty;
                }
                if (sccRecursionType == SCCRecursionType.Project)
                {
                    svnArgs.Depth = SharpSvn.SvnDepth.Infinity;
                }
                if (sccRecursionType == SCCRecursionType.CurrentFolder)
                {
                    // Children also brings in the immediate subfolders, unlike the Files depth
                    // that Get uses for CurrentFolder.
                    svnArgs.Depth = SharpSvn.SvnDepth.Children;
                }
                svnArgs.Revision = SharpSvn.SvnRevision.Head;
                client.CheckOut(uri, localDir, svnArgs);
            }
            return tempLocalConfig;
        }
        /// <summary>
        /// Overwrites each working file with its content at the given revision by exporting from
        /// the file's repository URL. The working-copy base revision stays the same, so the
        /// restored content shows up as a local modification. Returns false if any export reports
        /// failure. On an exception, it resolves the items and returns false.
        /// </summary>
        public bool SvnRollback(List<string> items, int vertion)
        {
            try
            {
                var allSucc = true;
                var finalArgs = new SharpSvn.SvnExportArgs();
                finalArgs.Revision = vertion;
                finalArgs.Overwrite = true;
                foreach (var item in items)
                {
                    // Each file is exported to its own path, so the loop stops at the first
                    // exception and leaves later items untouched.
                    bool ret = this.svnClient.Export(svnClient.GetUriFromWorkingCopy(item), item, finalArgs);
                    if (!ret)
                    {
                        allSucc = false;
                    }
                }
                return allSucc;
            }
            catch(Exception)
            {
                this.SvnResolve(items.ToArray());
                return false;
            }
        }

        /// <summary>
        /// 处理文件冲突
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public bool SvnResolve(string[] items)
        {
            // Resolves conflicts before a retry. First the first item's folder, parent and
            // grandparent are resolved, provided they exist and lie within LocalDir. Then each
            // existing file is resolved. The items are then updated and committed recursively with
            // an automatic message. The result is the commit's return value, and exceptions are
            // rethrown, so callers see false only when the commit itself returns false.
            bool success = true;
            try
            {
                var resolveArgs = new SharpSvn.SvnResolveArgs();
                resolveArgs.ThrowOnError = true;
                resolveArgs.Depth = SharpSvn.SvnDepth.Infinity;
                var committArgs = new SharpSvn.SvnCommitArgs();
                committArgs.LogMessage = "系统自动签入，文件冲突处理!";
                committArgs.Depth = SharpSvn.SvnDepth.Infinity;
                if (items.Count() > 0)
                {
                    // Only the first item's ancestors are checked, so items spread over several
                    // folders leave the other folders unresolved.
                    string folder = Path.GetDirectoryName(items[0]);
                    string parentFolder = Path.GetDirectoryName(folder);
                    string grandparentFolder = Path.GetDirectoryName(parentFolder);
                    // The folders are resolved from the top down, grandparent first, so a parent
                    // is settled before the folders inside it.
                    if (Directory.Exists(grandparentFolder))
                    {
                        if (grandparentFolder.Contains(this.svnConfig.LocalDir))
                        {
                            SvnResolve(grandparentFolder);
                        }
                    }
                    if (Directory.Exists(parentFolder))
                    {
                        if (parentFolder.Contains(this.svnConfig.LocalDir))
                        {
                            SvnResolve(parentFolder);
                        }
                    }
                    if (Directory.Exists(folder))
                    {
                        if (folder.Contains(this.svnConfig.LocalDir))
                        {
                            SvnResolve(folder);
                        }
                    }
                }

                foreach (var item in items)
                {
                    if (File.Exists(item))
                    {
                        SvnResolve(item);
                    }
                }
                // "T" goes to the versionSpec overload, which does not read it; that overload uses
                // Depth Empty and OverrideNone, so any conflict in this update takes the
                // repository version.
                this.Get(items, "T");
                // Depth Infinity means a folder in items is committed together with everything
                // under it.
                success = this.svnClient.Commit(items, committArgs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return success;
        }

        /// <summary>
        /// Tries to settle one path by keeping the local version, then by accepting the merged
        /// result. As a last resort it reverts the path, which discards local changes. A failure of
        /// the revert is logged, not thrown.
        /// </summary>
        private void SvnResolve(string item)
        {
            var resolveArgs = new SharpSvn.SvnResolveArgs();
            resolveArgs.ThrowOnError = true;
            resolveArgs.Depth = SharpSvn.SvnDepth.Infinity;
            try
            {
                this.svnClient.Resolve(item, SharpSvn.SvnAccept.Mine, resolveArgs);
            }
            catch
            {
                try
                {
                    this.svnClient.Resolve(item, SharpSvn.SvnAccept.Merged, resolveArgs);
                }
                catch
                {
                    try
                    {
                        SharpSvn.SvnRevertArgs revertArgs = new SharpSvn.SvnRevertArgs();
                        revertArgs.Depth = SharpSvn.SvnDepth.Infinity;
                        this.svnClient.Revert(new string[] { item }, revertArgs);
                    }
                    catch(Exception ex)
                    {
                        Kingdee.BOS.Log.Logger.Error("SVN", ex.Message, ex);
                    }

                }
            }
        }
        /// <summary>
        /// Adds each item that is new to the server and commits it at once in its own revision,
        /// with no status caching or events. Items already on the server are skipped. After a
        /// working-copy error and a successful resolve, the item is added again but not committed.
        /// </summary>
        public void AddSvn(string[] items, bool immediatelyDo = true, string comment = "")
        {
            foreach (var item in items)
            {
                try
                {
                    if (!this.ServerItemExists(item))
                    {
                        SharpSvn.SvnAddArgs args = new SharpSvn.SvnAddArgs();
                        args.AddParents = true;
                        args.Depth = SharpSvn.SvnDepth.Empty;
                        this.svnClient.Add(item, args);
                        SharpSvn.SvnCommitArgs committArgs = new SharpSvn.SvnCommitArgs();
                        committArgs.LogMessage = comment;
                        // The commit uses Depth Infinity, so an added folder is committed together
                        // with its contents.
                        committArgs.Depth = SharpSvn.SvnDepth.Infinity;
                        this.svnClient.Commit(new string[] { item }, committArgs);
                    }
                }
                catch (Exception ex)
                {
                    // A working-copy error on a path that is not an existing file is swallowed,
                    // and the loop moves on to the next item.
                    if (ex is SharpSvn.SvnWorkingCopyException)
                    {
                        if (File.Exists(item))
                        {
                            bool succ = SvnResolve(new string[] { item });
                            if (succ)
                            {
                                SharpSvn.SvnAddArgs args = new SharpSvn.SvnAddArgs();
                                args.AddParents = true;
                                args.Depth = SharpSvn.SvnDepth.Empty;
                                this.svnClient.Add(item, args);
                            }
                            else
                            {
                                throw ex;
                            }
                        }
                    }
                    else
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the action on a thread-pool thread through delegate BeginInvoke and waits up to
        /// timeoutMilliseconds. If the action finishes in time, EndInvoke rethrows any exception it
        /// raised. Otherwise the worker thread is aborted and a TimeoutException is thrown; CheckIn
        /// uses this with 3000 ms.
        /// </summary>
        private void CallWithTimeout(Action action, int timeoutMilliseconds)
        {
            Thread threadToKill = null;
            Action wrappedAction = () =>
            {
                // The worker records its own thread so that the waiting caller can abort it on
                // timeout.
                threadToKill = Thread.CurrentThread;
                action();
            };

            IAsyncResult result = wrappedAction.BeginInvoke(null, null);
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                wrappedAction.EndInvoke(result);
            }
            else
            {
                // If the action had not started by the time the wait ran out, threadToKill is
                // still null and nothing is aborted, but the TimeoutException is thrown anyway.
                threadToKill?.Abort();
                throw new TimeoutException("svn提交超时!");
            }
        }

        #endregion
    }
}
