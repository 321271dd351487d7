namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 文件的签出状态
    /// </summary>
    public enum CheckOutStatus
    {
        None,
        CheckedIn,
        /// <summary>
        /// Another user holds the lock, as bob sees after alice checks out.
        /// </summary>
        Locked,
        CheckedOutToMe,
        Remoted,
        /// <summary>
        /// Added locally but not yet committed to the server.
        /// </summary>
        CanCheckIn
    }

    /// <summary>
    /// 云模式下由外部保存的锁状态
    /// </summary>
    public enum SvnCustomOperStatus
    {
        None,
        Unlocked,
        Locked
    }

    /// <summary>
    /// 递归方式
    /// </summary>
    public enum SCCRecursionType
    {
        /// <summary>
        /// A workspace made at this depth gets no files of the root.
        /// </summary>
        VersionControl,
        Project,
        CurrentFolder
    }

    /// <summary>
    /// 冲突时的覆盖策略
    /// </summary>
    public enum OverridePolicy
    {
        OverrideNone,
        OverrideAll
    }

    /// <summary>
    /// 获取时的变更类型
    /// </summary>
    public enum SCCChangeType
    {
        Adding,
        Unknown
    }

    /// <summary>
    /// 获取时的更新状态
    /// </summary>
    public enum UpdateStatus
    {
        Delete,
        OK,
        Add,
        Unknown,
        Conflict
    }
}
