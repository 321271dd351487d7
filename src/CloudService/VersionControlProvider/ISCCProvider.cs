/*
 * Defines what the designer calls for source control. This covers status queries, check-out and
 * check-in, add, delete and undo, get, labels, logs, diffs, file listings and working-copy
 * creation. Four events report fetch progress, conflicts, custom lock state and remote status.
 * Instances come from SCCConfiguration.CreateSCCProvider. As Program shows, CreateWorkSpace
 * returns a further configuration, and the provider created from it handles files in that working
 * copy.
 */
using System;
using System.Collections.Generic;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 设计器通过它使用源代码管理: 由SCCConfiguration.CreateSCCProvider创建
    /// </summary>
    public interface ISCCProvider
    {
        bool IsInitialized { get; }

        /// <summary>
        /// Settable, and read by Program right after CreateSCCProvider to report whether setup
        /// succeeded.
        /// </summary>
        SCCResult InitSccResult { get; set; }

        SCCConfiguration Configuration { get; }

        bool IsCloudApp { get; set; }

        event EventHandler<SCCGettingEventArgs> Getting;

        event EventHandler<SCCConflictArgs> Conflicting;

        event EventHandler<SCCCustomOperEventArgs> CustomOperEvent;

        event EventHandler<SCCGetSvnRemoteStatusEventArgs> GetRemoteStatus;

        SCCResult Initialize(SCCConfiguration cfg);

        CheckOutStatus GetDymCheckOutStatus(string item);

        CheckOutStatus GetCheckOutStatus(string item);

        CheckOutStatus GetSVNCheckOutStatus(string item);

        void CheckOut(string[] items);

        void CheckIn(string[] items, string comment = "");

        void SvnCleanUp();

        void Add(string[] items, bool immediatelyDo = true, string comment = "");

        void Delete(string[] items, bool immediatelyDo = true, string comment = "");

        void Undo(string[] items, bool immediatelyDo = true);

        bool ServerItemExists(string item);

        string GetLocalItemForServerItem(string strServerItem);

        SCCResult CanCheckOutExclusively(string[] items);

        bool Label(string labelName, List<string> items, string comment = "", bool IsRecursion = false);

        bool Label(string labelName, List<string> items, string verSpec, string comment = "", bool IsRecursion = false);

        /// <summary>
        /// With only items and enum arguments, a call resolves to the overload below. Passing a
        /// string as the second argument selects this one.
        /// </summary>
        SCCResult Get(string[] items, string versionSpec, SCCRecursionType sccRecursionType = SCCRecursionType.VersionControl, OverridePolicy overridePolicy = OverridePolicy.OverrideNone);

        SCCResult Get(string[] items, SCCRecursionType sccRecursionType = SCCRecursionType.VersionControl, OverridePolicy overridePolicy = OverridePolicy.OverrideNone);

        SCCItemInfo GetItemInfo(string item, string verSpec);

        SCCItemInfo GetItemInfo(string item);

        string GetNowVersionSpec();

        /// <summary>
        /// A call with just three arguments matches both CreateWorkSpace overloads equally and does
        /// not compile. The type of the fourth argument (bool or SCCRecursionType) picks one, and
        /// Program passes SCCRecursionType.Project.
        /// </summary>
        SCCConfiguration CreateWorkSpace(string remoteUri, string localDir, string wpName, bool downloadFile = false);

        SCCConfiguration CreateWorkSpace(string remoteUri, string localDir, string wpName, SCCRecursionType sccRecursionType = SCCRecursionType.VersionControl);

        List<ItemCheckOutStatus> GetAllCheckOutStatusFormRemote(string item);

        List<SCCLogInfo> GetLogBySvnPath(string svnPath, DateTime startDateTime, DateTime endDateTime, List<string> author = null, int count = 200);

        /// <summary>
        /// Same parameters as GetLogBySvnPath. Program passes the full local file path as the first
        /// argument. Without an author list, at most 200 entries is the default.
        /// </summary>
        List<SCCLogInfo> GetLogByLocalPath(string svnPath, DateTime startDateTime, DateTime endDateTime, List<string> author = null, int count = 200);

        SCCLogInfo GetLog(string respUrl, string svnFilePath, long rivision);

        string SearchCheckOutUser(string item);

        bool CleanUpSvn(string path);

        string GetDiff(string respUrl, string svnPath, DateTime startTime, DateTime EndTime);

        /// <summary>
        /// The end revision comes before the start revision here, the reverse of the overload
        /// below. Swapping them silently changes the range.
        /// </summary>
        string GetDiff(string respUrl, string svnPath, long EndRevision, long startRevision);

        string GetDiff(string respUrl, string svnFilePath, DateTime startTime, DateTime endTime, long startRevision, long EndRevision);

        SCCFileInfo GetFileInfo(string respUrl, string svnPath, long revision = -1);

        string GetFullPath(string respUrl, string svnPath);

        /// <summary>
        /// Hands back two new lists through out parameters and reports success as bool.
        /// </summary>
        bool GetAllFile(string svnPath, out List<string> allfile, out List<string> allDymFile);

        /// <summary>
        /// Unlike GetAllFile, it adds to lists the caller passes in, so the caller owns and creates
        /// them.
        /// </summary>
        void GetFiles(string svnPath, List<string> allfileList, List<string> dymFileList);

        bool GetVertion(string respUrl, string svnFilePath, DateTime startTime, DateTime endTime, out List<long> vertionList);

        /// <summary>
        /// Takes the revision as int, while the other revision parameters in this interface are
        /// long.
        /// </summary>
        bool SvnRollback(List<string> items, int vertion);

        bool SvnResolve(string[] items);

        void AddSvn(string[] items, bool immediatelyDo = true, string comment = "");
    }
}
