/*
 * Holds the three test type keys Unit, Web and SD, each mapped to itself, for description lookup,
 * sorted listing and exact lookup.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using GeneXus.Utils;

namespace EldeRen.Programs.gxtest {
public class gxdomaintesttype
{
	private static Hashtable domain = new Hashtable();
	private static Hashtable domainMap;
	static gxdomaintesttype()
	{
		domain[(object)"Unit"] = (object)"Unit";
		domain[(object)"Web"] = (object)"Web";
		domain[(object)"SD"] = (object)"SD";
	}

	public static  string getDescription(GeneXus.Application.IGxContext context, string key)
	{
		string scmdbuf = (key==null)?"":StringUtil.Trim( key);
		string key1 = scmdbuf;
		// For the key " Web " the trim gives Web and the result is Web; an absent key gives an
		// empty string, never null.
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
		// Built once under the type's lock because getValue is synchronized; the static
		// constructor fills only the other table.
		if (domainMap == null)
			{
				domainMap = new Hashtable();
				domainMap[(object)"Unit"] = (object)"Unit";
				domainMap[(object)"Web"] = (object)"Web";
				domainMap[(object)"SD"] = (object)"SD";
			}
		return (String)domainMap[(object)key];
	}

}
}
