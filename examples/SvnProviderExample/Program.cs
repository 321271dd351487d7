/*
 * Loads the SVN provider assembly by name, finds the class whose SCCConfigurationAttribute has
 * ProviderName "SVN", creates its configuration type and fills it from name=value command-line
 * arguments, then creates a provider. That provider's CreateWorkSpace gives a second
 * configuration, whose provider is the one used for every file operation. The file is created and
 * checked in if missing, then checked out, appended to and checked in again, with the status
 * printed after each step and the recent log listed at the end. The arguments url, dir and file
 * must be given, since indexing the dictionary with a missing key throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Kingdee.BOS.VersionControl.Example
{
    /// <summary>
    /// 设计器的部分: 按SCCConfigurationAttribute找到SVN管理器, 用name=value参数填写配置,
    /// 创建工作区, 然后签出, 签入一个文件并打印它的日志
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Dictionary<string, string> values = args.Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
            // First throws InvalidOperationException when no type in the assembly carries a
            // matching attribute.
            SCCConfigurationAttribute found = Assembly.Load("SVNEssentialProvider").GetTypes()
                .Select(t => t.GetCustomAttribute<SCCConfigurationAttribute>())
                .First(a => a != null && a.ProviderName == "SVN");
            SCCConfiguration config = (SCCConfiguration)Activator.CreateInstance(found.ConfigType);
            foreach (PropertyInfo property in found.ConfigType.GetProperties())
            {
                SCCPropertyAttribute sccProperty = property.GetCustomAttribute<SCCPropertyAttribute>();
                string value;
                // Only properties marked with SCCPropertyAttribute whose short name appears among
                // the arguments are set, and the others keep their defaults. The value is passed
                // as a string, so this works only for string-typed properties.
                if (sccProperty != null && values.TryGetValue(sccProperty.ShortName, out value))
                {
                    property.SetValue(config, value);
                }
            }
            ISCCProvider provider = config.CreateSCCProvider();
            Console.WriteLine("InitSccResult: Successful={0} {1}", provider.InitSccResult.Successful, provider.InitSccResult.Message);
            // "example" is the workspace name. All later calls go to the provider built from the
            // returned configuration, not to the first provider.
            ISCCProvider workspace = provider.CreateWorkSpace(values["url"], values["dir"], "example", SCCRecursionType.Project).CreateSCCProvider();

            string file = Path.Combine(values["dir"], values["file"]);
            // A new file is written and checked in with an "add" message. An existing file skips
            // this and goes straight to CheckOut.
            if (!File.Exists(file))
            {
                File.WriteAllText(file, "written by the example\n");
                workspace.CheckIn(new[] { file }, "example: add " + values["file"]);
            }
            workspace.CheckOut(new[] { file });
            Console.WriteLine("after CheckOut: {0}", workspace.GetCheckOutStatus(file));
            File.AppendAllText(file, "a line appended at " + DateTime.Now + "\n");
            workspace.CheckIn(new[] { file }, "example: a line appended");
            Console.WriteLine("after CheckIn: {0}", workspace.GetCheckOutStatus(file));
            // The window runs from one day before now to one day after, so it includes the
            // check-ins just made.
            foreach (SCCLogInfo log in workspace.GetLogByLocalPath(file, DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1)))
            {
                Console.WriteLine("r{0} {1}: {2}", log.Revision, log.Author, log.LogMessage);
            }
        }
    }
}
