/*
 * Holds the fixed set of item type names, each its own description, and serves them three ways: a
 * trimmed lookup of a description, a sorted list of all keys, and an exact lookup through a table
 * built on first use.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using GeneXus.Utils;

namespace EldeRen.Programs.gxtest {
public class gxdomainitemtype
{
	private static Hashtable domain = new Hashtable();
	private static Hashtable domainMap;
	static gxdomainitemtype()
	{
		domain[(object)"String"] = (object)"String";
		domain[(object)"Numeric"] = (object)"Numeric";
		domain[(object)"Bool"] = (object)"Bool";
		domain[(object)"Command"] = (object)"Command";
		domain[(object)"Integer"] = (object)"Integer";
		domain[(object)"True"] = (object)"True";
	}

	public static  string getDescription(GeneXus.Application.IGxContext context, string key)
	{
		string scmdbuf = (key==null)?"":StringUtil.Trim( key);
		string key1 = scmdbuf;
		string s1 = (string)((domain[(object)key1]==null)?"":domain[(object)key1]);
		return s1;
	}

	public static  GxSimpleCollection<string> getValues()
	{
		GxSimpleCollection<string> coll = new GxSimpleCollection<string>();
		ArrayList keys = new ArrayList(domain.Keys);
		// Keys come out of a Hashtable in no set order, and the sort gives Bool, Command, Integer,
		// Numeric, String, True.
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
		// The method is synchronized on the type, so only one caller builds the table, and later
		// calls skip this block.
		if (domainMap == null)
			{
				domainMap = new Hashtable();
				domainMap[(object)"String"] = (object)"String";
				domainMap[(object)"Numeric"] = (object)"Numeric";
				domainMap[(object)"Bool"] = (object)"Bool";
				domainMap[(object)"Command"] = (object)"Command";
				domainMap[(object)"Integer"] = (object)"Integer";
				domainMap[(object)"True"] = (object)"True";
			}
		return (String)domainMap[(object)key];
	}

}
}
