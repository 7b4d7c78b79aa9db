/*
 * Maps a component URI to its notify server or client object URI by keeping the channel and adding
 * "ns-" or "nc-" to the object name. ClientUriToUri does the reverse by stripping either prefix.
 * For example, an object name "abc" becomes "nc-abc" and then "abc" again. Every conversion
 * validates the object name first and throws UriFormatException if it fails.
 */
using System;

namespace Brimeto.IS.Base.Notifier.Internal
{
    internal class RemoteNotifyUri
    {
        internal const string ServerPrefix = "ns-";
        internal const string ClientPrefix = "nc-";

        public static string UriToClientUri(string uri)
        {
            string channel = RemoteUri.GetChannel(uri);
            string uriName = RemoteUri.GetObjectUriName(uri);

            return channel + UriNameToClientUriName(uriName);
        }

        public static string ClientUriToUri(string clientUri)
        {
            string channel = RemoteUri.GetChannel(clientUri);
            string uriName = RemoteUri.GetObjectUriName(clientUri);

            return channel + StripPrefixFromUriName(uriName);
        }

        public static string UriNameToClientUriName(string uriName)
        {
            if (!RemoteUri.IsValidObjectUriName(uriName))
            {
                // Validation runs before the prefix is added, so a bad name never produces a
                // half-built URI.
                throw new UriFormatException("The name " + uriName + " is not a valid URI name. URI Names must not contain '/' or '.'");
            }

            return ClientPrefix + uriName;
        }

        public static string UriNameToServerUriName(string uriName)
        {
            if (!RemoteUri.IsValidObjectUriName(uriName))
            {
                throw new UriFormatException("The name " + uriName + " is not a valid URI name. URI Names must not contain '/' or '.'");
            }

            return ServerPrefix + uriName;
        }

        private static string StripPrefixFromUriName(string uriName)
        {
            if (!RemoteUri.IsValidObjectUriName(uriName))
            {
                throw new UriFormatException("The name " + uriName + " is not a valid URI name. URI Names must not contain '/' or '.'");
            }

            // The client prefix is tested first and only one prefix is removed. "nc-ns-x" gives
            // "ns-x", and a name with no prefix is returned unchanged.
            if (uriName.StartsWith(ClientPrefix))
            {
                uriName = uriName.Remove(0, ClientPrefix.Length);
            }
            else if (uriName.StartsWith(ServerPrefix))
            {
                uriName = uriName.Remove(0, ServerPrefix.Length);
            }

            return uriName;
        }

        public static string UriToServerUri(string uri)
        {
            string channel = RemoteUri.GetChannel(uri);
            string uriName = RemoteUri.GetObjectUriName(uri);

            return channel + UriNameToServerUriName(uriName);
        }
    }
}
