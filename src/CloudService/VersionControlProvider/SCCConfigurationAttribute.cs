/*
 * Marks a provider class. Program finds it by ProviderName and builds ConfigType with Activator,
 * so that type needs a public parameterless constructor and must derive from SCCConfiguration.
 */
using System;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 标记SCC管理器: 设计器按ProviderName找到它, 并创建ConfigType的配置
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SCCConfigurationAttribute : Attribute
    {
        public Type ConfigType { get; set; }

        public string ProviderName { get; set; }
    }
}
