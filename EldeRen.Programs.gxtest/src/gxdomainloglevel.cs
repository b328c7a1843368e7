/*
 * Lists the log level names, each described by itself, and answers lookups by key. getDescription
 * trims the key and falls back to an empty string, getValues returns the keys sorted, and getValue
 * uses an exact-match table created on its first call.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using GeneXus.Utils;

namespace EldeRen.Programs.gxtest {
public class gxdomainloglevel
{
	private static Hashtable domain = new Hashtable();
	private static Hashtable domainMap;
	static gxdomainloglevel()
	{
		domain[(object)"Off"] = (object)"Off";
		domain[(object)"Error"] = (object)"Error";
		domain[(object)"Warn"] = (object)"Warn";
		domain[(object)"Info"] = (object)"Info";
		domain[(object)"Debug"] = (object)"Debug";
	}

	public static  string getDescription(GeneXus.Application.IGxContext context, string key)
	{
		string scmdbuf = (key==null)?"":StringUtil.Trim( key);
		string key1 = scmdbuf;
		// Lookup is case-sensitive, so " warn " trims to warn and still finds nothing, which
		// returns an empty string.
		string s1 = (string)((domain[(object)key1]==null)?"":domain[(object)key1]);
		return s1;
	}

	public static  GxSimpleCollection<string> getValues()
	{
		GxSimpleCollection<string> coll = new GxSimpleCollection<string>();
		ArrayList keys = new ArrayList(domain.Keys);
		// The order is alphabetical, not by severity: Debug, Error, Info, Off, Warn.
		keys.Sort();
		foreach (string cur in keys)
		{
			coll.Add(cur);
		}
		return coll;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public static String getValue(String key)
	{
		if (domainMap == null)
			{
				domainMap = new Hashtable();
				domainMap[(object)"Off"] = (object)"Off";
				domainMap[(object)"Error"] = (object)"Error";
				domainMap[(object)"Warn"] = (object)"Warn";
				domainMap[(object)"Info"] = (object)"Info";
				domainMap[(object)"Debug"] = (object)"Debug";
			}
		return (String)domainMap[(object)key];
	}

}
}
