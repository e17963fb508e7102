/*
 * A string-to-string map of cookie names to values that can be filled from, and written back to, a
 * "name=value;" text form. Set(string) parses that form into entries and ToString produces it
 * again, so the two round-trip.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class Cookie : Dictionary<string, string>
{
    public Cookie()
    {
    }

    public Cookie(IDictionary<string, string> cookies) : base(cookies)
    {
    }

	/// <summary>
	/// This constructor allows us to initialize one cookie as whole
	/// instantly. Note that cookieString must be a whole cookie.
	/// </summary>
	public Cookie(string cookieString)
	{
		Set(cookieString);
	}

	/// <summary>
	/// Throws KeyNotFoundException when the name is absent, as the Dictionary indexer does.
	/// </summary>
	public string Get(string name)
	{
		return this[name];
	}

	/// <summary>
	/// With clearExisting, every entry is removed first, so only this pair remains.
	/// </summary>
	public void Set(string name, string value, bool clearExisting = false)
	{
		if (clearExisting)
		{
			Clear();
		}
		if (ContainsKey(name))
		{
			this[name] = value;
		}
		else
		{
			Add(name, value);
		}
	}

	public void Set(IDictionary<string, string> cookies, bool clearExisting = false)
	{
		if (clearExisting)
		{
			Clear();
		}
		foreach (var pair in cookies)
		{
			Set(pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// Sets a whole cookie from its string representation.
	/// </summary>
	public void Set(string cookieString, bool clearExisting = false)
	{
		if (clearExisting)
		{
			Clear();
		}

		if (string.IsNullOrEmpty(cookieString))
		{
			return;
		}

		string[] args = cookieString.Split(';');
		foreach (string arg in args)
		{

			// Splits at the first '=' only, so "b=x=y" gives name "b" and value "x=y". Segments
			// with no '=', such as the empty one after a trailing ';', are skipped.
			int index = arg.IndexOf('=');
			if (index == -1)
			{
				continue;
			}

			string name = arg.Substring(0, index);
			string value = arg.Substring(index + 1);
            Set(name, value);
		}
	}

    public override string ToString() {
        StringBuilder cookieStringBuilder = new StringBuilder();
        foreach (var pair in this)
		{
			cookieStringBuilder.AppendFormat("{0}={1};", pair.Key, pair.Value);
		}

		return cookieStringBuilder.ToString();
    }
}
