/*
 * Holds the UTC expiry time of a cloud token.
 */
using System;

namespace DRAREREX.Framework.Utility
{
    public class CloudTokenInfo
    {
        public DateTime ExpAtUtc { get; set; }
    }
}
