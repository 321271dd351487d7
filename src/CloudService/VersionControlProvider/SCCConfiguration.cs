/*
 * Base for a provider's settings. It keeps a name-to-string dictionary reached through the indexer
 * and a default override policy. Subclasses supply two factories, one returning an initialized
 * provider and one not. Being Serializable, the dictionary and policy travel with it when
 * serialized.
 */
using System;
using System.Collections.Generic;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 源代码管理配置的基类, 按名称保存各项设置
    /// </summary>
    [Serializable()]
    public abstract class SCCConfiguration
    {
        private Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// 获取或设置指定名称的配置值, 未设置时为null
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                // A missing name leaves value at its default, so the getter returns null. A null
                // name throws ArgumentNullException from the dictionary, and setting an existing
                // name overwrites it.
                this.values.TryGetValue(name, out value);
                return value;
            }
            set { this.values[name] = value; }
        }

        /// <summary>
        /// 获取或设置默认的覆盖策略
        /// </summary>
        public OverridePolicy DefaultOverridePolicy { get; set; }

        /// <summary>
        /// 创建并初始化SCC管理器
        /// </summary>
        public abstract ISCCProvider CreateSCCProvider();

        /// <summary>
        /// 创建SCC管理器
        /// </summary>
        public abstract ISCCProvider CreateUninitProvider();
    }
}
