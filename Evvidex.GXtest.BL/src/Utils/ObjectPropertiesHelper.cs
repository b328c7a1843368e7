/*
 * Applies string name/value pairs to a properties object in enumeration order. Each string is
 * converted through ConvertPropertyValueFromString before it is set.
 */
using System.Collections.Generic;

using Artech.Common.Properties;

namespace Evvidex.GXtest.BL.Utils
{
	internal static class ObjectPropertiesHelper
	{
		public static void SetObjectProperties(PropertiesObject obj, IEnumerable<KeyValuePair<string, string>> properties)
		{
			foreach (KeyValuePair<string, string> property in properties)
			{
				SetObjectProperty(obj, property);
			}
		}

		private static void SetObjectProperty(PropertiesObject obj, KeyValuePair<string, string> prop)
		{
			obj.SetPropertyValue(prop.Key, obj.ConvertPropertyValueFromString<StringStorage>(prop.Key, prop.Value));
		}
	}
}
