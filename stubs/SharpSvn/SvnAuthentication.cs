// Stand-in for SharpSvn, which ships only Windows binaries: the credentials that SvnClient passes
// to each run of the svn command-line client of Debian's subversion package.
using System;
using System.Collections.Generic;
using System.IO;

namespace SharpSvn.Security
{
    public class SvnAuthentication
    {
        internal string ConfigDir { get; set; }

        /// <summary>
        /// Asked before each run: the user name and password set go to svn as --username and --password.
        /// </summary>
        public event EventHandler<SvnUserNamePasswordEventArgs> UserNamePasswordHandlers;

        /// <summary>
        /// Asked before each run: a server certificate of an unknown authority is trusted when accepted.
        /// </summary>
        public event EventHandler<SvnSslServerTrustEventArgs> SslServerTrustHandlers;

        /// <summary>
        /// Drops the handlers.
        /// </summary>
        public void Clear()
        {
            this.UserNamePasswordHandlers = null;
            this.SslServerTrustHandlers = null;
        }

        /// <summary>
        /// Removes the credentials cached in the loaded configuration folder.
        /// </summary>
        public void ClearAuthenticationCache()
        {
            if (this.ConfigDir != null && Directory.Exists(Path.Combine(this.ConfigDir, "auth")))
            {
                Directory.Delete(Path.Combine(this.ConfigDir, "auth"), true);
            }
        }

        internal IEnumerable<string> Arguments()
        {
            SvnUserNamePasswordEventArgs user = new SvnUserNamePasswordEventArgs();
            SvnSslServerTrustEventArgs trust = new SvnSslServerTrustEventArgs();
            if (this.UserNamePasswordHandlers != null)
            {
                this.UserNamePasswordHandlers(this, user);
            }
            if (this.SslServerTrustHandlers != null)
            {
                this.SslServerTrustHandlers(this, trust);
            }
            List<string> arguments = new List<string>();
            if (user.UserName != null)
            {
                arguments.AddRange(new[] { "--username", user.UserName, "--password", user.Password ?? "" });
            }
            if ((trust.AcceptedFailures & SvnCertificateTrustFailures.UnknownCertificateAuthority) != 0)
            {
                arguments.Add("--trust-server-cert");
            }
            return arguments;
        }
    }

    public class SvnUserNamePasswordEventArgs : EventArgs
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    public class SvnSslServerTrustEventArgs : EventArgs
    {
        public SvnCertificateTrustFailures AcceptedFailures { get; set; }

        /// <summary>
        /// Whether to keep the answer; svn runs with --no-auth-cache, so nothing is kept.
        /// </summary>
        public bool Save { get; set; }
    }

    [Flags]
    public enum SvnCertificateTrustFailures
    {
        None = 0,
        UnknownCertificateAuthority = 1
    }
}
