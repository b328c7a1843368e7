/*
 * Defines the test result codes, each described by itself. getDescription trims its key and
 * returns the description or an empty string. getValues returns all codes in sorted order.
 * getValue does an exact lookup in a second table that is filled the first time it runs.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using GeneXus.Utils;

namespace EldeRen.Programs.gxtest {
public class gxdomainresult
{
	private static Hashtable domain = new Hashtable();
	private static Hashtable domainMap;
	static gxdomainresult()
	{
		domain[(object)"OK"] = (object)"OK";
		domain[(object)"ERROR"] = (object)"ERROR";
		domain[(object)"WARNING"] = (object)"WARNING";
		domain[(object)"EXCEPTION"] = (object)"EXCEPTION";
		domain[(object)"SKIPPED"] = (object)"SKIPPED";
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
				domainMap[(object)"OK"] = (object)"OK";
				domainMap[(object)"ERROR"] = (object)"ERROR";
				domainMap[(object)"WARNING"] = (object)"WARNING";
				domainMap[(object)"EXCEPTION"] = (object)"EXCEPTION";
				domainMap[(object)"SKIPPED"] = (object)"SKIPPED";
			}
		// The key is not trimmed here, so "OK " is not found and null is returned, while a null
		// key makes the Hashtable indexer throw.
		return (String)domainMap[(object)key];
	}

}
}
