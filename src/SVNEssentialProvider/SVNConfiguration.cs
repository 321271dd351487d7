/*
 * Holds SVN connection settings as strings in the base configuration's indexer, keyed by each
 * property's own name, and builds providers from them. Both factory methods create an
 * SVNSCCProvider, hand it this configuration through Initialize, and store the returned result on
 * the provider before returning it. The effective password comes from SVNPsw when it has text,
 * otherwise from decrypting SVNPwd. The URL and local-path setters trim one trailing slash or
 * backslash before storing.
 */
using System;


namespace Kingdee.BOS.VersionControl
{
    [Serializable()]
    public class SVNConfiguration : SCCConfiguration
    {
        /// <summary>
        /// 创建SCC管理器
        /// </summary>
        /// <returns></returns>
        public override ISCCProvider CreateSCCProvider()
        {
            SVNSCCProvider provider = new SVNSCCProvider();

            // The provider is given this whole configuration; whatever Initialize returns is kept
            // in InitSccResult instead of being returned to the caller.
            provider.InitSccResult = provider.Initialize(this);

            return provider;
        }
        /// <summary>
        /// 创建SCC管理器
        /// </summary>
        /// <returns></returns>
        public override ISCCProvider CreateUninitProvider()
        {
            SVNSCCProvider provider = new SVNSCCProvider();

            provider.InitSccResult = provider.Initialize(this);

            return provider;
        }

        /// <summary>
        /// 获取或设置SVN用户名.
        /// </summary>
        [SCCProperty("用户", 0, "user")]
        public string SVNUser
        {
            get { return base["SVNUser"]; }
            set { base["SVNUser"] = value; }
        }

        /// <summary>
        /// 获取或设置SVN 密码.
        /// </summary>
        [SCCProperty("密码", 1, "pwd")]
        public string SVNPsw
        {
            get { return base["SVNPsw"]; }
            set { base["SVNPsw"] = value; }
        }

        /// <summary>
        /// 获取或设置SVN 密码.
        /// </summary>
        [SCCProperty("密码-EN", 1, "password")]
        public string SVNPwd
        {
            get { return base["SVNPwd"]; }
            set { base["SVNPwd"] = value; }
        }

        /// <summary>
        /// Read-only and without an SCCProperty attribute, so it derives a value from the two
        /// stored password entries rather than holding its own.
        /// </summary>
        public string SVNPassword
        {
            get
            {
                
                // A whitespace-only SVNPsw counts as empty, so "  " falls through to decrypting
                // SVNPwd.
                if(!string.IsNullOrWhiteSpace(this.SVNPsw)) return this.SVNPsw;

                return EnDeHelper.Decrypt(this.SVNPwd);
            }
               
        }


        /// <summary>
        /// 获取或设置SVN 域或是计算机名.
        /// </summary>
        [SCCProperty("域或是计算机名", 2, "C")]
        public string Computer
        {
            get { return base["Computer"]; }
            set { base["Computer"] = value; }
        }

        /// <summary>
        /// 获取或设置SVN注册服务器Uri
        /// </summary>
        [SCCProperty("服务器Uri", 3, "url")]
        public string SVNUrl
        {
            get
            {
                return base["SVNUrl"];
            }
            set
            {
                // Only one separator is removed, so "repo//" is stored as "repo/"; a null value
                // throws at EndsWith.
                if (value.EndsWith("/") || value.EndsWith("\\"))
                    base["SVNUrl"] = value.Substring(0, value.Length - 1);
                else
                    base["SVNUrl"] = value;
            }
        }

        /// <summary>
        /// 获取或设置SVN本地工作路径.
        /// </summary>
        [SCCProperty("本地路径", 4, "dir")]
        public string LocalDir
        {
            get { return base["LocalDir"]; }
            set
            {
                // The early return keeps the untrimmed value from overwriting the trimmed one,
                // e.g. "D:\work\" is stored as "D:\work".
                if (value.EndsWith("/") || value.EndsWith("\\"))
                {
                    base["LocalDir"] = value.Substring(0, value.Length - 1);
                    return;
                }
                base["LocalDir"] = value;
            }
        }



        /// <summary>
        /// 初始化SVNConfiguration类型的新实例.
        /// </summary>
        public SVNConfiguration() : base()
        {
        }
    }
}
