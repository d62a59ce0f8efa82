/*
 * Matches the token JSON, with property names equal to its keys so Json.NET fills them.
 */
using System;

namespace Zalviria.BAR.Cloud
{
    internal class Token
    {
        public String access_token { get; set; }
        public String token_type { get; set; }
        public String expires_in { get; set; }
        public String refresh_token { get; set; }
    }
}
