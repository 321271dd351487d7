/*
 * Pairs a local item with its lock status on the server and the lock holder;
 * GetAllCheckOutStatusFormRemote returns a list of these.
 */
namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 服务器上被锁定的文件及锁定人
    /// </summary>
    public class ItemCheckOutStatus
    {
        public string LocalItem { get; set; }

        public SvnCustomOperStatus RemoteCheckOutStatus { get; set; }

        public string RemoteLocker { get; set; }
    }
}
