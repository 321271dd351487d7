/*
 * Outcome of a provider call, such as InitSccResult: success flag plus message.
 */
namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 操作结果
    /// </summary>
    public class SCCResult
    {
        public bool Successful { get; set; }

        public string Message { get; set; }
    }
}
