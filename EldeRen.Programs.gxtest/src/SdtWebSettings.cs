/*
 * Holds settings for web test runs as a GeneXus user type: a base URL, browser, upload base path,
 * screenshot and HTML modes, log level, arguments and two flags. The same values reach three
 * outputs: XML through the attributes on SdtWebSettings, GeneXus JSON through ToJSON, and
 * DataContract JSON through SdtWebSettings_RESTInterface, whose members each forward to a wrapped
 * SdtWebSettings. Both constructors leave all seven strings empty instead of null, but the setters
 * accept null, so a string can still become null after construction. The two flags have no null
 * marker, so an unset flag reads exactly like false in every output.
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
	/// SDT: WebSettings
	/// </summary>
	[XmlRoot(ElementName="WebSettings")]
	[XmlType(TypeName="WebSettings" , Namespace="" )]
	[XmlSerializerFormat]
	[Serializable]
	public class SdtWebSettings : GxUserType
	{
		/// <summary>
		/// The seven strings start empty. FullPageScreenshot and VerifyStopsExecution start false
		/// from the language default.
		/// </summary>
		public SdtWebSettings( )
		{
			gxTv_SdtWebSettings_Baseurl = "";
			gxTv_SdtWebSettings_Browser = "";
			gxTv_SdtWebSettings_Fileuploadbasepath = "";
			gxTv_SdtWebSettings_Screenshotmode = "";
			gxTv_SdtWebSettings_Htmlmode = "";
			gxTv_SdtWebSettings_Loglevel = "";
			gxTv_SdtWebSettings_Arguments = "";
		}

		/// <summary>
		/// The context is stored before initialize runs. initialize sets the same seven empty
		/// strings as the parameterless constructor.
		/// </summary>
		public SdtWebSettings(IGxContext context)
		{
			this.context = context;	
			initialize();
		}

		/// <summary>
		/// The static table is created on the first call but nothing here adds entries, so any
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
		/// All nine properties are added in the same order as the REST class's DataMember Order
		/// values 0 to 8. includeState is never read, so ToJSON() and ToJSON(false) produce the
		/// same members.
		/// </summary>
		public override void ToJSON(bool includeState)
		{
			AddObjectProperty("BaseURL", gxTpr_Baseurl, false);


			AddObjectProperty("Browser", gxTpr_Browser, false);


			AddObjectProperty("FileUploadBasePath", gxTpr_Fileuploadbasepath, false);


			AddObjectProperty("ScreenshotMode", gxTpr_Screenshotmode, false);


			AddObjectProperty("HtmlMode", gxTpr_Htmlmode, false);


			AddObjectProperty("LogLevel", gxTpr_Loglevel, false);


			AddObjectProperty("Arguments", gxTpr_Arguments, false);


			AddObjectProperty("FullPageScreenshot", gxTpr_Fullpagescreenshot, false);


			AddObjectProperty("VerifyStopsExecution", gxTpr_Verifystopsexecution, false);
			return;
		}

		#region Properties

		[  SoapElement( ElementName = "BaseURL" )]
		[XmlElement( ElementName = "BaseURL"   )]
		public string gxTpr_Baseurl
		{
			get {
				return gxTv_SdtWebSettings_Baseurl ;
			}

			set {
				gxTv_SdtWebSettings_Baseurl = value;
				SetDirty("Baseurl");
			}
		}




		[  SoapElement( ElementName = "Browser" )]
		[XmlElement( ElementName = "Browser"   )]
		public string gxTpr_Browser
		{
			get {
				return gxTv_SdtWebSettings_Browser ;
			}

			set {
				gxTv_SdtWebSettings_Browser = value;
				SetDirty("Browser");
			}
		}




		[  SoapElement( ElementName = "FileUploadBasePath" )]
		[XmlElement( ElementName = "FileUploadBasePath"   )]
		public string gxTpr_Fileuploadbasepath
		{
			get {
				return gxTv_SdtWebSettings_Fileuploadbasepath ;
			}

			set {
				gxTv_SdtWebSettings_Fileuploadbasepath = value;
				SetDirty("Fileuploadbasepath");
			}
		}




		[  SoapElement( ElementName = "ScreenshotMode" )]
		[XmlElement( ElementName = "ScreenshotMode"   )]
		public string gxTpr_Screenshotmode
		{
			get {
				return gxTv_SdtWebSettings_Screenshotmode ;
			}

			set {
				gxTv_SdtWebSettings_Screenshotmode = value;
				SetDirty("Screenshotmode");
			}
		}




		[  SoapElement( ElementName = "HtmlMode" )]
		[XmlElement( ElementName = "HtmlMode"   )]
		public string gxTpr_Htmlmode
		{
			get {
				return gxTv_SdtWebSettings_Htmlmode ;
			}

			set {
				gxTv_SdtWebSettings_Htmlmode = value;
				SetDirty("Htmlmode");
			}
		}




		[  SoapElement( ElementName = "LogLevel" )]
		[XmlElement( ElementName = "LogLevel"   )]
		public string gxTpr_Loglevel
		{
			get {
				return gxTv_SdtWebSettings_Loglevel ;
			}

			set {
				gxTv_SdtWebSettings_Loglevel = value;
				SetDirty("Loglevel");
			}
		}




		[  SoapElement( ElementName = "Arguments" )]
		[XmlElement( ElementName = "Arguments"   )]
		public string gxTpr_Arguments
		{
			get {
				return gxTv_SdtWebSettings_Arguments ;
			}

			set {
				gxTv_SdtWebSettings_Arguments = value;
				SetDirty("Arguments");
			}
		}




		/// <summary>
		/// A plain bool with no null flag, so an unset value cannot be told apart from false in XML
		/// or JSON.
		/// </summary>
		[  SoapElement( ElementName = "FullPageScreenshot" )]
		[XmlElement( ElementName = "FullPageScreenshot"   )]
		public bool gxTpr_Fullpagescreenshot
		{
			get {
				return gxTv_SdtWebSettings_Fullpagescreenshot ;
			}

			set {
				gxTv_SdtWebSettings_Fullpagescreenshot = value;
				SetDirty("Fullpagescreenshot");
			}
		}




		/// <summary>
		/// Like FullPageScreenshot, this flag defaults to false. It is only changed through this
		/// setter or the REST wrapper's setter.
		/// </summary>
		[  SoapElement( ElementName = "VerifyStopsExecution" )]
		[XmlElement( ElementName = "VerifyStopsExecution"   )]
		public bool gxTpr_Verifystopsexecution
		{
			get {
				return gxTv_SdtWebSettings_Verifystopsexecution ;
			}

			set {
				gxTv_SdtWebSettings_Verifystopsexecution = value;
				SetDirty("Verifystopsexecution");
			}
		}



		#endregion

		public override bool ShouldSerializeSdtJson()
		{
			return true;
		}

		#region Initialization

		/// <summary>
		/// Resets only the strings, and the two flags keep their current values. For example, if
		/// VerifyStopsExecution was set to true, it is still true after this call, so initialize is
		/// not a full reset of a used instance.
		/// </summary>
		public void initialize()
		{
			gxTv_SdtWebSettings_Baseurl = "";
			gxTv_SdtWebSettings_Browser = "";
			gxTv_SdtWebSettings_Fileuploadbasepath = "";
			gxTv_SdtWebSettings_Screenshotmode = "";
			gxTv_SdtWebSettings_Htmlmode = "";
			gxTv_SdtWebSettings_Loglevel = "";
			gxTv_SdtWebSettings_Arguments = "";
			return  ;
		}

		#endregion

		#region Declaration

		protected string gxTv_SdtWebSettings_Baseurl;
		protected string gxTv_SdtWebSettings_Browser;
		protected string gxTv_SdtWebSettings_Fileuploadbasepath;
		protected string gxTv_SdtWebSettings_Screenshotmode;
		protected string gxTv_SdtWebSettings_Htmlmode;
		protected string gxTv_SdtWebSettings_Loglevel;
		protected string gxTv_SdtWebSettings_Arguments;
		protected bool gxTv_SdtWebSettings_Fullpagescreenshot;
		protected bool gxTv_SdtWebSettings_Verifystopsexecution;
		private static Hashtable mapper;
		#endregion
	}
	#region Rest interface stuff
	/// <summary>
	/// Carries no data of its own. Each member dereferences sdt directly, so a wrapped
	/// SdtWebSettings must exist first, supplied either by the psdt constructor or by checkSdt
	/// during deserialization.
	/// </summary>
	[DataContract(Name = @"WebSettings", Namespace = "")]
	[GxUnWrappedJson()]
	public class SdtWebSettings_RESTInterface : GxGenericCollectionItem<SdtWebSettings>, System.Web.SessionState.IRequiresSessionState
	{
		public SdtWebSettings_RESTInterface() {  }
		public SdtWebSettings_RESTInterface(SdtWebSettings psdt) : base(psdt) {  }
		#region Json
		[DataMember(Name="BaseURL", Order=0)]
		public string gxTpr_Baseurl {
			get {
				return sdt.gxTpr_Baseurl;
			}
			set {
				sdt.gxTpr_Baseurl = value;
			}
		}
		[DataMember(Name="Browser", Order=1)]
		public string gxTpr_Browser {
			get {
				return sdt.gxTpr_Browser;
			}
			set {
				sdt.gxTpr_Browser = value;
			}
		}
		[DataMember(Name="FileUploadBasePath", Order=2)]
		public string gxTpr_Fileuploadbasepath {
			get {
				return sdt.gxTpr_Fileuploadbasepath;
			}
			set {
				sdt.gxTpr_Fileuploadbasepath = value;
			}
		}
		[DataMember(Name="ScreenshotMode", Order=3)]
		public string gxTpr_Screenshotmode {
			get {
				return sdt.gxTpr_Screenshotmode;
			}
			set {
				sdt.gxTpr_Screenshotmode = value;
			}
		}
		[DataMember(Name="HtmlMode", Order=4)]
		public string gxTpr_Htmlmode {
			get {
				return sdt.gxTpr_Htmlmode;
			}
			set {
				sdt.gxTpr_Htmlmode = value;
			}
		}
		/// <summary>
		/// LogLevel is the only member here whose getter applies StringUtil.RTrim. The setter
		/// stores the text as received, so the stored value and the JSON value can differ.
		/// </summary>
		[DataMember(Name="LogLevel", Order=5)]
		public string gxTpr_Loglevel {
			get {
				return StringUtil.RTrim(sdt.gxTpr_Loglevel);
			}
			set {
				sdt.gxTpr_Loglevel = value;
			}
		}
		[DataMember(Name="Arguments", Order=6)]
		public string gxTpr_Arguments {
			get {
				return sdt.gxTpr_Arguments;
			}
			set {
				sdt.gxTpr_Arguments = value;
			}
		}
		[DataMember(Name="FullPageScreenshot", Order=7)]
		public bool gxTpr_Fullpagescreenshot {
			get {
				return sdt.gxTpr_Fullpagescreenshot;
			}
			set {
				sdt.gxTpr_Fullpagescreenshot = value;
			}
		}
		[DataMember(Name="VerifyStopsExecution", Order=8)]
		public bool gxTpr_Verifystopsexecution {
			get {
				return sdt.gxTpr_Verifystopsexecution;
			}
			set {
				sdt.gxTpr_Verifystopsexecution = value;
			}
		}
		#endregion

		/// <summary>
		/// Typed view of the base class's Sdt. The cast throws if Sdt holds an object of another
		/// type.
		/// </summary>
		public SdtWebSettings sdt
		{
			get {
				return (SdtWebSettings)Sdt;
			}
			set {
				Sdt = value;
			}
		}

		/// <summary>
		/// Runs before the DataContract serializer assigns members and creates an empty
		/// SdtWebSettings when none exists. Without it, the first forwarding setter would
		/// dereference a null sdt, because the serializer does not call constructors.
		/// </summary>
		[OnDeserializing]
		void checkSdt( StreamingContext ctx )
		{
			if ( sdt == null )
			{
				sdt = new SdtWebSettings() ;
			}
		}

	}
	#endregion
}
