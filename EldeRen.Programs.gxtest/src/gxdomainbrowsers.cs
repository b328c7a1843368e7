/*
 * Maps a fixed set of browser keys to display text. getDescription trims a key and reads the
 * description table, getValues lists the keys in sorted order, and getValue reads a second table,
 * built on first use, whose values equal their keys. The two tables differ only for Edge, which is
 * described as Edge (Chromium) but returned by getValue as plain Edge.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using GeneXus.Utils;

namespace EldeRen.Programs.gxtest {
public class gxdomainbrowsers
{
	private static Hashtable domain = new Hashtable();
	private static Hashtable domainMap;
	static gxdomainbrowsers()
	{
		domain[(object)"Chrome"] = (object)"Chrome";
		domain[(object)"Firefox"] = (object)"Firefox";
		domain[(object)"Edge"] = (object)"Edge (Chromium)";
		domain[(object)"IE"] = (object)"IE";
		domain[(object)"Remote"] = (object)"Remote";
	}

	public static  string getDescription(GeneXus.Application.IGxContext context, string key)
	{
		// A null key becomes empty, so a missing or unknown key yields an empty string rather than
		// null.
		string scmdbuf = (key==null)?"":StringUtil.Trim( key);
		string key1 = scmdbuf;
		string s1 = (string)((domain[(object)key1]==null)?"":domain[(object)key1]);
		return s1;
	}

	public static  GxSimpleCollection<string> getValues()
	{
		GxSimpleCollection<string> coll = new GxSimpleCollection<string>();
		ArrayList keys = new ArrayList(domain.Keys);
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
				domainMap[(object)"Chrome"] = (object)"Chrome";
				domainMap[(object)"Firefox"] = (object)"Firefox";
				domainMap[(object)"Edge"] = (object)"Edge";
				domainMap[(object)"IE"] = (object)"IE";
				domainMap[(object)"Remote"] = (object)"Remote";
			}
		return (String)domainMap[(object)key];
	}

}
}
