// Stand-in for SharpSvn, which ships only Windows binaries: the exceptions of the svn command-line
// client of Debian's subversion package, one type for each kind of error that SvnClient's callers tell apart.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace SharpSvn
{
    public class SvnException : Exception
    {
        private string message;

        public override string Message
        {
            get { return this.message; }
        }

        /// <summary>
        /// svn's error code, such as 170001.
        /// </summary>
        public int AprErrorCode { get; private set; }

        /// <summary>
        /// The exception for what svn printed on failing. Its code is the cause: the last one
        /// printed, past the command line's own E200009 summary of targets it could not handle.
        /// </summary>
        internal static SvnException Create(string error)
        {
            int[] codes = Regex.Matches(error, @"svn: (?:warning: )?[EW](\d+):").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            int code = codes.Where(c => c != 200009).DefaultIfEmpty(codes.LastOrDefault()).Last();
            int category = code / 5000 * 5000;
            SvnException exception;
            if (code == 170001 || category == 215000)
            {
                exception = new SvnAuthenticationException();
            }
            else if (category == 220000)
            {
                exception = new SvnAuthorizationException();
            }
            else if (category == 155000 || code == 160028)
            {
                // svn's client names an out-of-date commit a working copy error (SVN_ERR_WC_NOT_UP_TO_DATE).
                exception = new SvnWorkingCopyException();
            }
            else if (category == 150000)
            {
                exception = new SvnEntryException();
            }
            else if (category == 160000)
            {
                exception = new SvnFileSystemException();
            }
            else if (category == 170000 || category == 210000)
            {
                exception = new SvnRepositoryIOException();
            }
            else if (category == 135000)
            {
                exception = new SvnIOException();
            }
            else if (category == 195000)
            {
                exception = new SvnClientException();
            }
            else if (code == 200009)
            {
                exception = new SvnIllegalTargetException();
            }
            else
            {
                exception = new SvnException();
            }
            // Message holds all of svn's trimmed error text and no InnerException is set, unlike
            // SharpSvn, which gives each chained svn error its own exception as InnerException.
            exception.message = error.Trim();
            exception.AprErrorCode = code;
            return exception;
        }
    }

    public class SvnAuthenticationException : SvnException { }

    public class SvnAuthorizationException : SvnException { }

    public class SvnWorkingCopyException : SvnException { }

    public class SvnEntryException : SvnException { }

    public class SvnIllegalTargetException : SvnException { }

    public class SvnFileSystemException : SvnException { }

    public class SvnFileSystemLockException : SvnFileSystemException { }

    public class SvnFileSystemOutOfDateException : SvnFileSystemException { }

    public class SvnRepositoryIOException : SvnException { }

    public class SvnRepositoryIOForbiddenException : SvnRepositoryIOException { }

    public class SvnIOException : SvnException { }

    public class SvnDiskFullException : SvnIOException { }

    public class SvnClientException : SvnException { }

    public class SvnClientApiException : SvnClientException { }

    public class SvnClientBinaryFileException : SvnClientException { }

    public class SvnClientConfigurationException : SvnClientException { }

    public class SvnChecksumMismatchException : SvnException { }

    public class SvnDiffException : SvnException { }
}
