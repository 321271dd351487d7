using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Kingdee.BOS.VersionControl.Tests
{
    /// <summary>
    /// svnserve on 127.0.0.1 over a temporary folder; each test makes its own repository there with svnadmin.
    /// </summary>
    public class SvnServerFixture : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "svnprovidertests" + Guid.NewGuid().ToString("N"));

        private readonly int port;

        private readonly Process server;

        private int count;

        public SvnServerFixture()
        {
            Directory.CreateDirectory(this.root);
            // Port 0 lets the system pick a free port; the listener is stopped so that svnserve
            // can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // --foreground keeps svnserve a child of this process, so Dispose can Kill it.
            this.server = Process.Start(new ProcessStartInfo("svnserve", string.Format("-d --foreground --listen-host 127.0.0.1 --listen-port {0} -r \"{1}\"", this.port, this.root)) { UseShellExecute = false });
            // Waits up to about 10 seconds (100 tries of 100 ms) for svnserve to accept; after
            // that the constructor returns anyway.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", this.port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// A new repository, with the users alice and bob; its URL.
        /// </summary>
        public string NewRepository()
        {
            // One counter names both repositories and working copies, so no two share a folder.
            string name = "repo" + Interlocked.Increment(ref this.count);
            Process.Start(new ProcessStartInfo("svnadmin", "create \"" + Path.Combine(this.root, name) + "\"") { UseShellExecute = false }).WaitForExit();
            // With anonymous access off, every call must log in, which the wrong-password tests
            // depend on.
            File.WriteAllText(Path.Combine(this.root, name, "conf", "svnserve.conf"), "[general]\nanon-access = none\nauth-access = write\npassword-db = passwd\n");
            // Passwords are the user name plus "pw", which NewWorkspace relies on.
            File.WriteAllText(Path.Combine(this.root, name, "conf", "passwd"), "[users]\nalice = alicepw\nbob = bobpw\n");
            return string.Format("svn://127.0.0.1:{0}/{1}", this.port, name);
        }

        /// <summary>
        /// A provider over a new working copy of the url, made as the designer makes one: CreateWorkSpace,
        /// then the provider of the configuration that it returns.
        /// </summary>
        public ISCCProvider NewWorkspace(string url, string user, SCCRecursionType depth = SCCRecursionType.Project)
        {
            // SvnIDEStatus is static, so it is cleared before each workspace.
            SvnIDEStatus.DymStatus.Clear();
            SvnIDEStatus.NodeStatus.Clear();
            string dir = Path.Combine(this.root, "wc" + Interlocked.Increment(ref this.count));
            SVNConfiguration config = new SVNConfiguration { SVNUser = user, SVNPsw = user + "pw", SVNUrl = url, LocalDir = dir };
            return config.CreateSCCProvider().CreateWorkSpace(url, dir, user, depth).CreateSCCProvider();
        }

        /// <summary>
        /// Writes a file, and its folders, in the provider's working copy; its full path.
        /// </summary>
        public static string Write(ISCCProvider provider, string name, string text)
        {
            string path = Local(provider, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The full path of a name in the provider's working copy.
        /// </summary>
        public static string Local(ISCCProvider provider, string name)
        {
            return Path.Combine(((SVNConfiguration)provider.Configuration).LocalDir, name);
        }

        public void Dispose()
        {
            // svnserve is stopped before its repositories are deleted.
            this.server.Kill();
            this.server.WaitForExit();
            Directory.Delete(this.root, true);
        }
    }

    /// <summary>
    /// A test over a new repository, with alice's working copy of it.
    /// </summary>
    [Collection("svnserve")]
    public abstract class RepositoryTests
    {
        protected readonly SvnServerFixture server;

        protected readonly string url;

        protected readonly ISCCProvider alice;

        protected RepositoryTests(SvnServerFixture server)
        {
            this.server = server;
            this.url = server.NewRepository();
            this.alice = server.NewWorkspace(this.url, "alice");
        }
    }

    /// <summary>
    /// One collection, so that the tests run one at a time: SvnIDEStatus is static.
    /// </summary>
    [CollectionDefinition("svnserve")]
    public class SvnServerCollection : ICollectionFixture<SvnServerFixture>
    {
    }
}
