namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 向外部查询文件锁状态的参数, 由事件处理者填写
    /// </summary>
    public class SCCGetSvnRemoteStatusEventArgs : SCCCustomOperEventArgs
    {
    }
}
