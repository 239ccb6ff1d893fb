namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// Validation of urls delegated to the operating system shell. It is important to allow only
    /// the real http(s) urls, all the other schemes (file and all the custom handler schemes) can
    /// end up executing arbitrary applications through the shell, causing a CWE-78 vulnerability.
    /// </summary>
    internal static class ShellUrl
    {
        public static bool TryNormalize(string url, out string normalized)
        {
            normalized = null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return false;
            }
            // The scheme comparison is exact; Uri keeps schemes in lower case.
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                return false;
            }
            // AbsoluteUri gives the canonical escaped form of the url.
            normalized = uri.AbsoluteUri;
            return true;
        }
    }
}
