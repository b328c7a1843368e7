/*
 * Describes one test as a GeneXus user type: a name, an iteration count, error-handling options
 * and a type string. It is serialized as XML with an empty namespace, as GeneXus JSON by ToJSON,
 * and as DataContract JSON by SdtTest_RESTInterface, which forwards each member to a wrapped
 * SdtTest. SdtSuite holds these objects as its Tests items and, in its REST wrapper, exposes that
 * list as a collection of SdtTest_RESTInterface.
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
	/// SDT: Test
	/// </summary>
	[XmlRoot(ElementName="Test")]
	[XmlType(TypeName="Test" , Namespace="" )]
	[XmlSerializerFormat]
	[Serializable]
	public class SdtTest : GxUserType
	{
		/// <summary>
		/// Only the two strings are set. Iterations and RetriesOnError start at 0 and
		/// ContinueOnError starts false.
		/// </summary>
		public SdtTest( )
		{
			gxTv_SdtTest_Name = "";
			gxTv_SdtTest_Testtype = "";
		}

		/// <summary>
		/// The context is stored before initialize, which sets the same empty strings as the
		/// parameterless constructor.
		/// </summary>
		public SdtTest(IGxContext context)
		{
			this.context = context;	
			initialize();
		}

		/// <summary>
		/// The static table is created on the first call and never filled here, so any non-null
		/// name returns null and a null name throws.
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
		/// Properties are added in the same order as the REST class's DataMember Order values 0 to
		/// 4. includeState is not read, so both overloads produce identical output.
		/// </summary>
		public override void ToJSON(bool includeState)
		{
			AddObjectProperty("Name", gxTpr_Name, false);


			AddObjectProperty("Iterations", gxTpr_Iterations, false);


			AddObjectProperty("ContinueOnError", gxTpr_Continueonerror, false);


			AddObjectProperty("RetriesOnError", gxTpr_Retriesonerror, false);


			AddObjectProperty("TestType", gxTpr_Testtype, false);
			return;
		}

		#region Properties

		[  SoapElement( ElementName = "Name" )]
		[XmlElement( ElementName = "Name"   )]
		public string gxTpr_Name
		{
			get {
				return gxTv_SdtTest_Name ;
			}

			set {
				gxTv_SdtTest_Name = value;
				SetDirty("Name");
			}
		}




		/// <summary>
		/// Stored as a short, so the value is limited to the range -32768 through 32767. A larger
		/// count must be narrowed by the caller before it is assigned.
		/// </summary>
		[  SoapElement( ElementName = "Iterations" )]
		[XmlElement( ElementName = "Iterations"   )]
		public short gxTpr_Iterations
		{
			get {
				return gxTv_SdtTest_Iterations ;
			}

			set {
				gxTv_SdtTest_Iterations = value;
				SetDirty("Iterations");
			}
		}




		[  SoapElement( ElementName = "ContinueOnError" )]
		[XmlElement( ElementName = "ContinueOnError"   )]
		public bool gxTpr_Continueonerror
		{
			get {
				return gxTv_SdtTest_Continueonerror ;
			}

			set {
				gxTv_SdtTest_Continueonerror = value;
				SetDirty("Continueonerror");
			}
		}




		/// <summary>
		/// Also a short with the same range. A value of 0, the default, is kept and serialized like
		/// any other value.
		/// </summary>
		[  SoapElement( ElementName = "RetriesOnError" )]
		[XmlElement( ElementName = "RetriesOnError"   )]
		public short gxTpr_Retriesonerror
		{
			get {
				return gxTv_SdtTest_Retriesonerror ;
			}

			set {
				gxTv_SdtTest_Retriesonerror = value;
				SetDirty("Retriesonerror");
			}
		}




		[  SoapElement( ElementName = "TestType" )]
		[XmlElement( ElementName = "TestType"   )]
		public string gxTpr_Testtype
		{
			get {
				return gxTv_SdtTest_Testtype ;
			}

			set {
				gxTv_SdtTest_Testtype = value;
				SetDirty("Testtype");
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
			gxTv_SdtTest_Name = "";
			gxTv_SdtTest_Testtype = "";
			return  ;
		}

		#endregion

		#region Declaration

		protected string gxTv_SdtTest_Name;
		protected short gxTv_SdtTest_Iterations;
		protected bool gxTv_SdtTest_Continueonerror;
		protected short gxTv_SdtTest_Retriesonerror;
		protected string gxTv_SdtTest_Testtype;
		private static Hashtable mapper;
		#endregion
	}
	#region Rest interface stuff
	/// <summary>
	/// Holds no data of its own. Every member forwards to sdt, so sdt must be set by the psdt
	/// constructor or by checkSdt before any member is used.
	/// </summary>
	[DataContract(Name = @"Test", Namespace = "")]
	[GxUnWrappedJson()]
	public class SdtTest_RESTInterface : GxGenericCollectionItem<SdtTest>, System.Web.SessionState.IRequiresSessionState
	{
		public SdtTest_RESTInterface() {  }
		public SdtTest_RESTInterface(SdtTest psdt) : base(psdt) {  }
		#region Json
		[DataMember(Name="Name", Order=0)]
		public string gxTpr_Name {
			get {
				return sdt.gxTpr_Name;
			}
			set {
				sdt.gxTpr_Name = value;
			}
		}
		[DataMember(Name="Iterations", Order=1)]
		public short gxTpr_Iterations {
			get {
				return sdt.gxTpr_Iterations;
			}
			set {
				sdt.gxTpr_Iterations = value;
			}
		}
		[DataMember(Name="ContinueOnError", Order=2)]
		public bool gxTpr_Continueonerror {
			get {
				return sdt.gxTpr_Continueonerror;
			}
			set {
				sdt.gxTpr_Continueonerror = value;
			}
		}
		[DataMember(Name="RetriesOnError", Order=3)]
		public short gxTpr_Retriesonerror {
			get {
				return sdt.gxTpr_Retriesonerror;
			}
			set {
				sdt.gxTpr_Retriesonerror = value;
			}
		}
		/// <summary>
		/// This is the only member of the class whose getter passes the value through
		/// StringUtil.RTrim. The setter stores the incoming text unchanged, so the JSON value can
		/// differ from the stored one.
		/// </summary>
		[DataMember(Name="TestType", Order=4)]
		public string gxTpr_Testtype {
			get {
				return StringUtil.RTrim(sdt.gxTpr_Testtype);
			}
			set {
				sdt.gxTpr_Testtype = value;
			}
		}
		#endregion

		/// <summary>
		/// Typed view of the base class's Sdt. The cast throws if Sdt holds another type.
		/// </summary>
		public SdtTest sdt
		{
			get {
				return (SdtTest)Sdt;
			}
			set {
				Sdt = value;
			}
		}

		/// <summary>
		/// The DataContract serializer does not run constructors, so this creates an empty SdtTest
		/// before any forwarding setter runs. Without it the first setter would dereference null.
		/// </summary>
		[OnDeserializing]
		void checkSdt( StreamingContext ctx )
		{
			if ( sdt == null )
			{
				sdt = new SdtTest() ;
			}
		}

	}
	#endregion
}
