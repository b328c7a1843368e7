/*
 * Maps key tokens written in braces, such as {ENTER} or {F5}, to plain key names, and maps those
 * names back again. The forward table domain is filled once by the static constructor, and
 * getDescription and getValues read it. The reverse table domainMap is built on the first getValue
 * call under a type-wide lock. The two tables are not exact mirrors: the forward values for the
 * numpad keys contain a space, while the reverse keys do not.
 */
using GeneXus.Application;
using System.Collections;
using System;
using System.Runtime.CompilerServices;
using GeneXus.Utils;
namespace EldeRen.Programs.gxtest
{
	public class gxdomainkeys
	{
		static Hashtable domain;
		static Hashtable domainMap;
		/// <summary>
		/// A static constructor runs once before the class is first used, so domain is fully
		/// populated before any lookup.
		/// </summary>
		static gxdomainkeys()
		{
			domain = new Hashtable();
			domain[StringUtil.Trim(@"{NULL}")] = @"NULL";
			domain[StringUtil.Trim(@"{CANCEL}")] = @"CANCEL";
			domain[StringUtil.Trim(@"{HELP}")] = @"HELP";
			domain[StringUtil.Trim(@"{BACKSPACE}")] = @"BACKSPACE";
			domain[StringUtil.Trim(@"{TAB}")] = @"TAB";
			domain[StringUtil.Trim(@"{CLEAR}")] = @"CLEAR";
			domain[StringUtil.Trim(@"{RETURN}")] = @"RETURN";
			domain[StringUtil.Trim(@"{ENTER}")] = @"ENTER";
			domain[StringUtil.Trim(@"{SHIFT}")] = @"SHIFT";
			domain[StringUtil.Trim(@"{CONTROL}")] = @"CONTROL";
			domain[StringUtil.Trim(@"{ALT}")] = @"ALT";
			domain[StringUtil.Trim(@"{PAUSE}")] = @"PAUSE";
			domain[StringUtil.Trim(@"{ESCAPE}")] = @"ESCAPE";
			domain[StringUtil.Trim(@"{SPACE}")] = @"SPACE";
			domain[StringUtil.Trim(@"{PAGE_UP}")] = @"PAGE_UP";
			domain[StringUtil.Trim(@"{PAGE_DOWN}")] = @"PAGE_DOWN";
			domain[StringUtil.Trim(@"{END}")] = @"END";
			domain[StringUtil.Trim(@"{HOME}")] = @"HOME";
			domain[StringUtil.Trim(@"{LEFT}")] = @"LEFT";
			domain[StringUtil.Trim(@"{UP}")] = @"UP";
			domain[StringUtil.Trim(@"{RIGHT}")] = @"RIGHT";
			domain[StringUtil.Trim(@"{DOWN}")] = @"DOWN";
			domain[StringUtil.Trim(@"{INSERT}")] = @"INSERT";
			domain[StringUtil.Trim(@"{DELETE}")] = @"DELETE";
			domain[StringUtil.Trim(@"{SEMICOLON}")] = @"SEMICOLON";
			domain[StringUtil.Trim(@"{EQUAL}")] = @"EQUAL";
			// The stored description has a space, so "{NUMPAD0}" describes as "NUMPAD 0".
			domain[StringUtil.Trim(@"{NUMPAD0}")] = @"NUMPAD 0";
			domain[StringUtil.Trim(@"{NUMPAD1}")] = @"NUMPAD 1";
			domain[StringUtil.Trim(@"{NUMPAD2}")] = @"NUMPAD 2";
			domain[StringUtil.Trim(@"{NUMPAD3}")] = @"NUMPAD 3";
			domain[StringUtil.Trim(@"{NUMPAD4}")] = @"NUMPAD 4";
			domain[StringUtil.Trim(@"{NUMPAD5}")] = @"NUMPAD 5";
			domain[StringUtil.Trim(@"{NUMPAD6}")] = @"NUMPAD 6";
			domain[StringUtil.Trim(@"{NUMPAD7}")] = @"NUMPAD 7";
			domain[StringUtil.Trim(@"{NUMPAD8}")] = @"NUMPAD 8";
			domain[StringUtil.Trim(@"{NUMPAD9}")] = @"NUMPAD 9";
			domain[StringUtil.Trim(@"{MULTIPLY}")] = @"MULTIPLY";
			domain[StringUtil.Trim(@"{ADD}")] = @"ADD";
			domain[StringUtil.Trim(@"{SEPARATOR}")] = @"SEPARATOR";
			domain[StringUtil.Trim(@"{SUBTRACT}")] = @"SUBTRACT";
			domain[StringUtil.Trim(@"{DECIMAL}")] = @"DECIMAL";
			domain[StringUtil.Trim(@"{DIVIDE}")] = @"DIVIDE";
			domain[StringUtil.Trim(@"{F1}")] = @"F1";
			domain[StringUtil.Trim(@"{F2}")] = @"F2";
			domain[StringUtil.Trim(@"{F3}")] = @"F3";
			domain[StringUtil.Trim(@"{F4}")] = @"F4";
			domain[StringUtil.Trim(@"{F5}")] = @"F5";
			domain[StringUtil.Trim(@"{F6}")] = @"F6";
			domain[StringUtil.Trim(@"{F7}")] = @"F7";
			domain[StringUtil.Trim(@"{F8}")] = @"F8";
			domain[StringUtil.Trim(@"{F9}")] = @"F9";
			domain[StringUtil.Trim(@"{F10}")] = @"F10";
			domain[StringUtil.Trim(@"{F11}")] = @"F11";
			domain[StringUtil.Trim(@"{F12}")] = @"F12";
			domain[StringUtil.Trim(@"{META}")] = @"META";
			domain[StringUtil.Trim(@"{COMMAND}")] = @"COMMAND";
		}

		/// <summary>
		/// The key is trimmed before lookup and a null key becomes "". A missing key returns ""
		/// rather than null. For example, " {F5} " trims to "{F5}" and yields "F5", while "{F13}"
		/// yields "".
		/// </summary>
		public static String getDescription(IGxContext context,String key)
		{
			String key1=(key==null) ? @"" : StringUtil.Trim(key);
			String value=(String)((domain[key1]==null) ? @"" : domain[key1]);
			return value;
		}

		/// <summary>
		/// Returns the braced tokens, not the descriptions, sorted by the default string comparison
		/// into a new collection on each call.
		/// </summary>
		public static GxSimpleCollection<String> getValues()
		{
			GxSimpleCollection<String> retValue=new GxSimpleCollection<String>();
			// Hashtable keys have no defined order, so they are copied into an ArrayList and
			// sorted to give callers a stable sequence.
			ArrayList itemList=new ArrayList(domain.Keys);
			itemList.Sort();
			foreach(String key1 in itemList)
			{
				retValue.Add(key1);
			}
			return retValue;
		}

		/// <summary>
		/// Synchronized on a static method locks on the type, so only one thread at a time can
		/// build domainMap and read from it.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static String getValue(String key)
		{
			// The reverse table is built on the first call. Later calls reuse the same Hashtable.
			if (domainMap == null)
			{
				domainMap = new Hashtable();
				domainMap[@"NULL"] = @"{NULL}";
				domainMap[@"CANCEL"] = @"{CANCEL}";
				domainMap[@"HELP"] = @"{HELP}";
				domainMap[@"BACKSPACE"] = @"{BACKSPACE}";
				domainMap[@"TAB"] = @"{TAB}";
				domainMap[@"CLEAR"] = @"{CLEAR}";
				domainMap[@"RETURN"] = @"{RETURN}";
				domainMap[@"ENTER"] = @"{ENTER}";
				domainMap[@"SHIFT"] = @"{SHIFT}";
				domainMap[@"CONTROL"] = @"{CONTROL}";
				domainMap[@"ALT"] = @"{ALT}";
				domainMap[@"PAUSE"] = @"{PAUSE}";
				domainMap[@"ESCAPE"] = @"{ESCAPE}";
				domainMap[@"SPACE"] = @"{SPACE}";
				domainMap[@"PAGE_UP"] = @"{PAGE_UP}";
				domainMap[@"PAGE_DOWN"] = @"{PAGE_DOWN}";
				domainMap[@"END"] = @"{END}";
				domainMap[@"HOME"] = @"{HOME}";
				domainMap[@"LEFT"] = @"{LEFT}";
				domainMap[@"UP"] = @"{UP}";
				domainMap[@"RIGHT"] = @"{RIGHT}";
				domainMap[@"DOWN"] = @"{DOWN}";
				domainMap[@"INSERT"] = @"{INSERT}";
				domainMap[@"DELETE"] = @"{DELETE}";
				domainMap[@"SEMICOLON"] = @"{SEMICOLON}";
				domainMap[@"EQUAL"] = @"{EQUAL}";
				// The reverse keys have no space, so getValue("NUMPAD0") returns "{NUMPAD0}" but
				// getValue("NUMPAD 0") returns null.
				domainMap[@"NUMPAD0"] = @"{NUMPAD0}";
				domainMap[@"NUMPAD1"] = @"{NUMPAD1}";
				domainMap[@"NUMPAD2"] = @"{NUMPAD2}";
				domainMap[@"NUMPAD3"] = @"{NUMPAD3}";
				domainMap[@"NUMPAD4"] = @"{NUMPAD4}";
				domainMap[@"NUMPAD5"] = @"{NUMPAD5}";
				domainMap[@"NUMPAD6"] = @"{NUMPAD6}";
				domainMap[@"NUMPAD7"] = @"{NUMPAD7}";
				domainMap[@"NUMPAD8"] = @"{NUMPAD8}";
				domainMap[@"NUMPAD9"] = @"{NUMPAD9}";
				domainMap[@"MULTIPLY"] = @"{MULTIPLY}";
				domainMap[@"ADD"] = @"{ADD}";
				domainMap[@"SEPARATOR"] = @"{SEPARATOR}";
				domainMap[@"SUBTRACT"] = @"{SUBTRACT}";
				domainMap[@"DECIMAL"] = @"{DECIMAL}";
				domainMap[@"DIVIDE"] = @"{DIVIDE}";
				domainMap[@"F1"] = @"{F1}";
				domainMap[@"F2"] = @"{F2}";
				domainMap[@"F3"] = @"{F3}";
				domainMap[@"F4"] = @"{F4}";
				domainMap[@"F5"] = @"{F5}";
				domainMap[@"F6"] = @"{F6}";
				domainMap[@"F7"] = @"{F7}";
				domainMap[@"F8"] = @"{F8}";
				domainMap[@"F9"] = @"{F9}";
				domainMap[@"F10"] = @"{F10}";
				domainMap[@"F11"] = @"{F11}";
				domainMap[@"F12"] = @"{F12}";
				domainMap[@"META"] = @"{META}";
				domainMap[@"COMMAND"] = @"{COMMAND}";
			}
			// The key is matched exactly, with no trimming and no null guard. An unknown name
			// returns null, since that is what Hashtable gives for a missing key.
			return (String)domainMap[key];
		}

	}

}
