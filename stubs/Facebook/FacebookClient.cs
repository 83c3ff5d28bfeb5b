// Stand-in for the Facebook C# SDK (Facebook.FacebookClient, FacebookOAuthException, JsonArray),
// which cannot be had here. Only the members the project calls. There is no Graph API to reach, so
// every request fails with FacebookOAuthException.
using System;
using System.Collections.Generic;

namespace Facebook
{
    public class FacebookClient
    {
        public string AccessToken { get; set; }

        public FacebookClient()
        {
        }

        public FacebookClient(string accessToken)
        {
            AccessToken = accessToken;
        }

        public object Get(string path)
        {
            return Get(path, null);
        }

        public object Get(string path, object parameters)
        {
            throw new FacebookOAuthException("The Facebook Graph API cannot be reached from this build (" + path + ").");
        }
    }

    public class FacebookApiException : Exception
    {
        public FacebookApiException(string message) : base(message)
        {
        }

        public int ErrorCode { get; set; }
    }

    public class FacebookOAuthException : FacebookApiException
    {
        public FacebookOAuthException(string message) : base(message)
        {
        }
    }

    public class JsonArray : List<object>
    {
    }
}
