using System;
using System.Collections.Generic;

public class CookieContainer{
    private Dictionary<string, Cookie> _cookies = new Dictionary<string, Cookie>();

    public CookieContainer() {}
    
    /// <summary>
	/// Clears the cookies for all domains.
	/// </summary>
	public void Clear()
	{
		_cookies.Clear();
	}

    public bool Contains(Uri uri)
    {
        return _cookies.ContainsKey(uri.Host);
    }

    public bool Contains(string uri)
    {
        return Contains(new Uri(uri));
    }

    public Cookie Get(Uri uri)
    {
        // Throws KeyNotFoundException for an unknown host, so call Contains first.
        return _cookies[uri.Host];
    }

    public Cookie Get(string uri)
    {
        return Get(new Uri(uri));
    }

    public void Set(Uri uri, Cookie cookie, bool clearExisting = false)
    {
        string host = uri.Host;
        if (_cookies.ContainsKey(host))
        {
            _cookies[host].Set(cookie, clearExisting);
        }
        else
        {
            // Stores the caller's instance itself, so later changes to that Cookie show here.
            // clearExisting has no effect on a first entry.
            _cookies.Add(host, cookie);
        }
    }

    public void Set(string uri, Cookie cookie, bool clearExisting = false)
    {
        Set(new Uri(uri), cookie, clearExisting);
    }

    public void Set(Uri uri, string cookieString, bool clearExisting = false)
    {
        string host = uri.Host;
        if (_cookies.ContainsKey(host))
        {
            _cookies[host].Set(cookieString, clearExisting);
        }
        else
        {
            _cookies.Add(host, new Cookie(cookieString));
        }
    }

    public void Set(string uri, string cookieString, bool clearExisting = false)
    {
        Set(new Uri(uri), cookieString, clearExisting);
    }

    public void Set(Uri uri, string name, string value, bool clearExisting = false)
    {
        string host = uri.Host;
        if (_cookies.ContainsKey(host))
        {
            _cookies[host].Set(name, value, clearExisting);
        }
        else
        {
            Cookie cookie = new Cookie();
            cookie.Set(name, value);
            _cookies.Add(host, cookie);
        }
    }

    public void Set(string uri, string name, string value, bool clearExisting = false)
    {
        Set(new Uri(uri), name, value, clearExisting);
    }

    public Cookie this[Uri uri]
    {
        get
        {
            return Get(uri);
        }

        set
        {
            // Assignment merges into any existing Cookie for the host rather than replacing it,
            // because clearExisting is left false.
            Set(uri, value);
        }
    }

    public Cookie this[string uri]
    {
        get
        {
            return Get(uri);
        }

        set
        {
            Set(uri, value);
        }
    }
}
