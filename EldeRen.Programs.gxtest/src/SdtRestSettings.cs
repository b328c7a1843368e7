/*
 * Holds four connection settings (host, port, a secure flag and a base URL) as a GeneXus user type
 * and exposes them in three forms. The attributes on SdtRestSettings handle XML and SOAP, ToJSON
 * builds GeneXus JSON, and SdtRestSettings_RESTInterface handles DataContract JSON. The REST class
 * stores no values of its own: each of its members reads and writes the wrapped SdtRestSettings.
 * Writes from either class therefore go through the same setters, and each of those setters calls
 * SetDirty.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Collections;
using GeneXus.Application;
using GeneXus.Utils;
using GeneXus.Web.Security;
using System.Web.SessionState;
namespace EldeRen.Programs.gxtest
{
	/// <summary>
	/// SDT: RestSettings
	/// </summary>
	[XmlRoot(ElementName="RestSettings")]
	[XmlType(TypeName="RestSettings" , Namespace="GXtest" )]
	[XmlSerializerFormat]
	[Serializable]
	public class SdtRestSettings : GxUserType
	{
		/// <summary>
		/// Strings start empty instead of null, and Port and Secure keep the language defaults 0
		/// and false. This path sets no context.
		/// </summary>
		public SdtRestSettings( )
		{
			gxTv_SdtRestSettings_Host = "";
			gxTv_SdtRestSettings_Baseurl = "";
		}

		/// <summary>
		/// The context is stored before initialize runs. initialize sets the same empty strings as
		/// the parameterless constructor.
		/// </summary>
		public SdtRestSettings(IGxContext context)
		{
			this.context = context;	
			initialize();
		}

		/// <summary>
		/// The static table is created on the first call, but nothing here adds entries, so any
		/// non-null name returns null. A null name makes Hashtable throw.
		/// </summary>
		public override string JsonMap(string value)
		{
			if (mapper == null)
			{
				mapper= new Hashtable();
			}
			return (string)mapper[value]; ;
		}

		public override void ToJSON()
		{
			ToJSON(true) ;
			return;
		}

		/// <summary>
		/// Properties are added in the same order as the DataMember Order values 0 to 3 in the REST
		/// class. includeState is never read, so both overloads produce the same four members.
		/// </summary>
		public override void ToJSON(bool includeState)
		{
			AddObjectProperty("Host", gxTpr_Host, false);


			AddObjectProperty("Port", gxTpr_Port, false);


			AddObjectProperty("Secure", gxTpr_Secure, false);


			AddObjectProperty("BaseURL", gxTpr_Baseurl, false);
			return;
		}

		#region Properties

		[  SoapElement( ElementName = "Host" )]
		[XmlElement( ElementName = "Host"   )]
		public string gxTpr_Host
		{
			get {
				return gxTv_SdtRestSettings_Host ;
			}

			set {
				gxTv_SdtRestSettings_Host = value;
				SetDirty("Host");
			}
		}




		[  SoapElement( ElementName = "Port" )]
		[XmlElement( ElementName = "Port"   )]
		public int gxTpr_Port
		{
			get {
				return gxTv_SdtRestSettings_Port ;
			}

			set {
				gxTv_SdtRestSettings_Port = value;
				SetDirty("Port");
			}
		}




		[  SoapElement( ElementName = "Secure" )]
		[XmlElement( ElementName = "Secure"   )]
		public bool gxTpr_Secure
		{
			get {
				return gxTv_SdtRestSettings_Secure ;
			}

			set {
				gxTv_SdtRestSettings_Secure = value;
				SetDirty("Secure");
			}
		}




		[  SoapElement( ElementName = "BaseURL" )]
		[XmlElement( ElementName = "BaseURL"   )]
		public string gxTpr_Baseurl
		{
			get {
				return gxTv_SdtRestSettings_Baseurl ;
			}

			set {
				gxTv_SdtRestSettings_Baseurl = value;
				SetDirty("Baseurl");
			}
		}



		#endregion

		public override bool ShouldSerializeSdtJson()
		{
			return true;
		}

		#region Initialization

		public void initialize()
		{
			gxTv_SdtRestSettings_Host = "";
			gxTv_SdtRestSettings_Baseurl = "";
			return  ;
		}

		#endregion

		#region Declaration

		protected string gxTv_SdtRestSettings_Host;
		protected int gxTv_SdtRestSettings_Port;
		protected bool gxTv_SdtRestSettings_Secure;
		protected string gxTv_SdtRestSettings_Baseurl;
		private static Hashtable mapper;
		#endregion
	}
	#region Rest interface stuff
	/// <summary>
	/// Each member dereferences sdt directly, so a wrapped SdtRestSettings must exist before any
	/// member is used. That object comes either from the constructor that takes psdt or from
	/// checkSdt during deserialization.
	/// </summary>
	[DataContract(Name = @"RestSettings", Namespace = @"GXtest")]
	[GxUnWrappedJson()]
	public class SdtRestSettings_RESTInterface : GxGenericCollectionItem<SdtRestSettings>, System.Web.SessionState.IRequiresSessionState
	{
		public SdtRestSettings_RESTInterface() {  }
		public SdtRestSettings_RESTInterface(SdtRestSettings psdt) : base(psdt) {  }
		#region Json
		[DataMember(Name="Host", Order=0)]
		public string gxTpr_Host {
			get {
				return sdt.gxTpr_Host;
			}
			set {
				sdt.gxTpr_Host = value;
			}
		}
		[DataMember(Name="Port", Order=1)]
		public int gxTpr_Port {
			get {
				return sdt.gxTpr_Port;
			}
			set {
				sdt.gxTpr_Port = value;
			}
		}
		[DataMember(Name="Secure", Order=2)]
		public bool gxTpr_Secure {
			get {
				return sdt.gxTpr_Secure;
			}
			set {
				sdt.gxTpr_Secure = value;
			}
		}
		[DataMember(Name="BaseURL", Order=3)]
		public string gxTpr_Baseurl {
			get {
				return sdt.gxTpr_Baseurl;
			}
			set {
				sdt.gxTpr_Baseurl = value;
			}
		}
		#endregion

		/// <summary>
		/// Typed view of the base class's Sdt. The cast throws if Sdt holds an object of another
		/// type.
		/// </summary>
		public SdtRestSettings sdt
		{
			get {
				return (SdtRestSettings)Sdt;
			}
			set {
				Sdt = value;
			}
		}

		/// <summary>
		/// The DataContract serializer does not run constructors, so this creates an empty
		/// SdtRestSettings before members are assigned. Without it, the first forwarding setter
		/// would hit a null sdt.
		/// </summary>
		[OnDeserializing]
		void checkSdt( StreamingContext ctx )
		{
			if ( sdt == null )
			{
				sdt = new SdtRestSettings() ;
			}
		}

	}
	#endregion
}
