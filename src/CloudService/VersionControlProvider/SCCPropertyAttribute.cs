/*
 * Marks a configuration property with a display name, an order index and a short name, all set
 * once in the constructor. The short name is the key Program matches against name=value arguments.
 */
using System;

namespace Kingdee.BOS.VersionControl
{
    /// <summary>
    /// 标记配置属性: 显示名称, 顺序和简称
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SCCPropertyAttribute : Attribute
    {
        public SCCPropertyAttribute(string name, int index, string shortName)
        {
            this.Name = name;
            this.Index = index;
            this.ShortName = shortName;
        }

        public string Name { get; private set; }

        public int Index { get; private set; }

        public string ShortName { get; private set; }
    }
}
