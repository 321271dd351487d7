/*
 * Checks how SVNConfiguration yields a password and a provider: the password property prefers
 * SVNPsw over the decrypted SVNPwd, and CreateSCCProvider reports an unusable URL through
 * InitSccResult rather than throwing, while a URL from the shared svnserve fixture initializes.
 */
using Xunit;

namespace Kingdee.BOS.VersionControl.Tests
{
    [Collection("svnserve")]
    public class BuildTests
    {
        private readonly SvnServerFixture server;

        public BuildTests(SvnServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void PasswordIsThePlainOneElseTheDecryptedOne()
        {
            SVNConfiguration config = new SVNConfiguration { SVNPwd = "5uABkrBbq/sD+4dta0uEiw==" };
            Assert.Equal("secret密码", config.SVNPassword);
            // Once SVNPsw is set, SVNPassword returns it instead of the decrypted SVNPwd.
            config.SVNPsw = "plain";
            Assert.Equal("plain", config.SVNPassword);
        }

        [Fact]
        public void CreateSCCProviderReportsAUrlThatIsNotAUrl()
        {
            SVNConfiguration config = new SVNConfiguration { SVNUser = "alice", SVNPsw = "alicepw", SVNUrl = "not a url", LocalDir = "work" };
            ISCCProvider provider = config.CreateSCCProvider();
            Assert.False(provider.InitSccResult.Successful);
            Assert.False(provider.IsInitialized);
            Assert.NotEmpty(provider.InitSccResult.Message);

            config.SVNUrl = this.server.NewRepository();
            provider = config.CreateSCCProvider();
            Assert.True(provider.InitSccResult.Successful);
            Assert.True(provider.IsInitialized);
        }
    }
}
