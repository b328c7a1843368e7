using System;
using System.Xml.Serialization;

namespace EldeRen.UITest
{
	/// <summary>
	/// Result type
	/// </summary>
	public enum ResultType
	{
		/// <summary>
		/// XmlSerializer writes enum members by name, so renaming one changes the reported XML.
		/// </summary>
		OK,
		WARNING,
		ERROR,
		EXCEPTION
	};

	/// <summary>
	/// Item type
	/// </summary>
	public enum ItemType
	{
		Bool,
		Numeric,
		String,
		Command
	};
}
