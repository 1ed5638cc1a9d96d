using UnityEngine;
using System.Collections.Generic;
 
public class UseCache : MonoBehaviour
{
    public string[] cachingKeys;
 
    private bool caching;
 
    /// <summary>
    /// Does nothing inside the editor.
    /// </summary>
    public void Authorize()
    {
        // Not on PC Editor
        if (Application.isEditor)
            return;
 
        string cachingKey = string.Empty;
 
        if (GetCachingKeyForCurrentDomain(ref cachingKey))
        {
            InitializeCaching(cachingKey);
        }
        else
        {
            // No caching
            Debug.LogError("None of the caching keys in the 'Caching Keys' property list are valid for the domain that this webplayer is running on (" + Application.absoluteURL + ")");
        }
    }
 
    /// <summary>
    /// Keys are semicolon-separated Name=Value pairs and must contain Domain. The first key whose
    /// domain matches the page wins.
    /// </summary>
    private bool GetCachingKeyForCurrentDomain(ref string foundKey)
    {
        // Loop over all specified caching keys
        foreach (string cachingKey in cachingKeys)
        {
            // Look for a "Domain" parameter
            int domainParameterStart = cachingKey.IndexOf("Domain=");
 
            if (domainParameterStart != -1)
            {
                // Move to to the "Domain=" part of the string
                domainParameterStart += 7; //"Domain=".Length;
 
                // Figure out where the key ends
                int domainParameterEnd = cachingKey.IndexOf(";", domainParameterStart);
 
                if (domainParameterEnd == -1)
                {
                    domainParameterEnd = cachingKey.Length;
                }
 
                // Get the current domain
                string domain = cachingKey.Substring(domainParameterStart, domainParameterEnd - domainParameterStart);
 
                // Check if the webplayer was loaded from that domain
                if (WasWebPlayerLoadedFromDomain(domain))
                {
                    foundKey = cachingKey;
                    return true;
                }
            }
            else
            {
                Debug.LogError("Invalid caching key. No domain name found (" + cachingKey + ")");
            }
        }
 
        return false;
    }
 
    private bool WasWebPlayerLoadedFromDomain(string domain)
    {
        // Get the URL of this webplayer (e.g http://www.unity3d.com/webplayer/webplayertest03.html)
        string absoluteUrl = Application.absoluteURL;
 
        // Always allow caching when inside the PC Editor, or when the URL is a file url
        if (Application.isEditor || Application.absoluteURL.StartsWith("file://"))
        {
            return true;
        }
 
        // Remove the protocol part of the absoluteUrl (e.g http://)
        if (absoluteUrl.StartsWith("http://") ||
            absoluteUrl.StartsWith("https://"))
        {
            if (absoluteUrl.StartsWith("http://"))
            {
                absoluteUrl = absoluteUrl.Remove(0, 7); //"http://".Length;
            }
            else if (absoluteUrl.StartsWith("https://"))
            {
                absoluteUrl = absoluteUrl.Remove(0, 8); //"https://".Length;
            }
 
            // Remove page part of the url (e.g webplayertest03.html)
            int index = absoluteUrl.IndexOf("/");
            if (index != -1)
            {
                absoluteUrl = absoluteUrl.Remove(index, absoluteUrl.Length - index);
            }
 
            // Remove port part of the url (e.g :8080)
            index = absoluteUrl.IndexOf(":");
            if (index != -1)
            {
                absoluteUrl = absoluteUrl.Remove(index, absoluteUrl.Length - index);
            }
 
            // From this point on, we have a server URL (e.g www.unity3d.com, localhost, 192.168.0.1)
 
            // Check for localhost
            if (absoluteUrl == "localhost")
            {
                return true;
            }
 
            // Cut away part of the domain that we don't care about
            string domainNoSlashes = domain;
            domainNoSlashes = domainNoSlashes.Remove(0, "http://".Length);
            index = domainNoSlashes.IndexOf("/");
            if (index != -1)
            {
                domainNoSlashes = domainNoSlashes.Remove(index, domainNoSlashes.Length - index);
            }
 
            int delta = Mathf.Max(0, absoluteUrl.Length - domainNoSlashes.Length);
 
            absoluteUrl = absoluteUrl.Remove(0, delta);
 
            if (domainNoSlashes == absoluteUrl)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
 
        Debug.LogError("Failed to parse Application.absoluteURL. This is unexpected and unhandled.");
 
        // Doh. We couldn't parse the webplayer's URL (should never get here)
        return false;
    }
 
    private bool InitializeCaching(string cachingKey)
    {
        // Extract the caching parameters from the caching key
        string productName = "ProductNameHere";
        string domain = "http://domain.com/";
        // The default cache size is 50 MiB (50 × 1024 × 1024 bytes).
        long cacheSize = 52428800;
        string rsaSignature = "1024-bit (128-character) RSA signature string";
        int expiration = -1;
 
        string[] cachingParameters = cachingKey.Split(';');
 
        foreach (string cachingParameter in cachingParameters)
        {
            // A parameter without '=' throws on [1]. A value that itself contains '=' is cut at
            // the first one.
            string[] cachingParamaterPair = cachingParameter.Split('=');
 
            switch (cachingParamaterPair[0])
            {
                case "Cache":
                    {
                        productName = cachingParamaterPair[1];
                        break;
                    }
                case "Domain":
                    {
                        domain = cachingParamaterPair[1];
                        break;
                    }
                case "Size":
                    {
                        cacheSize = System.Convert.ToInt64(cachingParamaterPair[1]);
                        break;
                    }
                case "Signature":
                    {
                        rsaSignature = cachingParamaterPair[1];
                        break;
                    }
                case "Expiration":
                    {
                        expiration = System.Convert.ToInt32(cachingParamaterPair[1]);
                        break;
                    }
            }
        }
 
        // Authorize webplayer for caching
        if (Caching.Authorize(productName, domain, cacheSize, -1, rsaSignature))
        {
            Debug.Log("Caching authorization successful.");
 
            caching = true;
            return true;
        }
        else
        {
            Debug.LogError("Caching authorization failure.");
 
            caching = false;
            return false;
        }
    }
}
