/*
 * Describes a test suite as a GeneXus user type: a name, error-handling options, set-up and
 * tear-down object names, and a list of SdtTest items. SdtSuite_RESTInterface forwards each member
 * to a wrapped SdtSuite for DataContract JSON. Either of two accessors creates the Tests list
 * lazily. The list is paired with the flag Tests_N: initialize and gxTv_SdtSuite_Tests_SetNull set
 * it, and the typed accessor clears it. The two outputs treat emptiness differently: ToJSON writes
 * Tests whenever the collection object exists, while the REST wrapper omits Tests unless it holds
 * at least one item.
 */
using System;
using System.Collections.Generic;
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
	/// SDT: Suite
	/// </summary>
	[XmlRoot(ElementName="Suite")]
	[XmlType(TypeName="Suite" , Namespace="GXtest" )]
	[XmlSerializerFormat]
	[Serializable]
	public class SdtSuite : GxUserType
	{
		/// <summary>
		/// Unlike initialize, this constructor leaves Tests_N at its default false. The collection
		/// field stays null until it is first read.
		/// </summary>
		public SdtSuite( )
		{
			gxTv_SdtSuite_Name = "";
			gxTv_SdtSuite_Setupobjectname = "";
			gxTv_SdtSuite_Teardownobjectname = "";
		}

		/// <summary>
		/// The context is stored first because the Tests accessors pass it to the new collection
		/// when they create it.
		/// </summary>
		public SdtSuite(IGxContext context)
		{
			this.context = context;	
			initialize();
		}

		/// <summary>
		/// The static table is created on the first call and never filled here, so any non-null
		/// name returns null.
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
		/// Tests is read from the field rather than the property, so serializing never creates the
		/// collection. A collection that exists but is empty is still added.
		/// </summary>
		public override void ToJSON(bool includeState)
		{
			AddObjectProperty("Name", gxTpr_Name, false);


			AddObjectProperty("ContinueOnError", gxTpr_Continueonerror, false);


			AddObjectProperty("RetriesOnError", gxTpr_Retriesonerror, false);


			AddObjectProperty("SetUpObjectName", gxTpr_Setupobjectname, false);


			AddObjectProperty("TearDownObjectName", gxTpr_Teardownobjectname, false);

			if (gxTv_SdtSuite_Tests != null)
			{
				AddObjectProperty("Tests", gxTv_SdtSuite_Tests, false);
			}
			return;
		}

		#region Properties

		[  XmlElement( ElementName = "Name"   )]
		[  SoapElement( ElementName = "Name" )]
		public string gxTpr_Name
		{
			get {
				return gxTv_SdtSuite_Name ;
			}

			set {
				gxTv_SdtSuite_Name = value;
				SetDirty("Name");
			}
		}




		[  SoapElement( ElementName = "ContinueOnError" )]
		[XmlElement( ElementName = "ContinueOnError"   )]
		public bool gxTpr_Continueonerror
		{
			get {
				return gxTv_SdtSuite_Continueonerror ;
			}

			set {
				gxTv_SdtSuite_Continueonerror = value;
				SetDirty("Continueonerror");
			}
		}




		[  SoapElement( ElementName = "RetriesOnError" )]
		[XmlElement( ElementName = "RetriesOnError"   )]
		public short gxTpr_Retriesonerror
		{
			get {
				return gxTv_SdtSuite_Retriesonerror ;
			}

			set {
				gxTv_SdtSuite_Retriesonerror = value;
				SetDirty("Retriesonerror");
			}
		}




		[  SoapElement( ElementName = "SetUpObjectName" )]
		[XmlElement( ElementName = "SetUpObjectName"   )]
		public string gxTpr_Setupobjectname
		{
			get {
				return gxTv_SdtSuite_Setupobjectname ;
			}

			set {
				gxTv_SdtSuite_Setupobjectname = value;
				SetDirty("Setupobjectname");
			}
		}




		[  SoapElement( ElementName = "TearDownObjectName" )]
		[XmlElement( ElementName = "TearDownObjectName"   )]
		public string gxTpr_Teardownobjectname
		{
			get {
				return gxTv_SdtSuite_Teardownobjectname ;
			}

			set {
				gxTv_SdtSuite_Teardownobjectname = value;
				SetDirty("Teardownobjectname");
			}
		}

		/// <summary>
		/// XML-facing view of Tests, written as an array of Item elements. Its getter creates the
		/// collection when it is absent but, unlike gxTpr_Tests, leaves Tests_N unchanged. Its
		/// setter calls no SetDirty.
		/// </summary>
		[SoapElement(ElementName="Tests" )]
		[XmlArray(ElementName="Tests"  )]
		[XmlArrayItemAttribute(ElementName="Item"  , IsNullable=false )]
		public GeneXus.Utils.GXBaseCollection<SdtTest >  gxTpr_Tests_GXBaseCollection
		{
			get {
				if ( gxTv_SdtSuite_Tests == null )
				{
					gxTv_SdtSuite_Tests = new GeneXus.Utils.GXBaseCollection<SdtTest >(context, "Test", "");
				} 
				return gxTv_SdtSuite_Tests  ;
			}

			set {
				gxTv_SdtSuite_Tests_N = false;
				gxTv_SdtSuite_Tests = value;
			}
		}

		/// <summary>
		/// Code-facing view of Tests. Any read creates the list if needed and clears Tests_N.
		/// Merely reading it therefore makes gxTv_SdtSuite_Tests_IsNull return false and makes an
		/// empty Tests appear in ToJSON.
		/// </summary>
		[SoapIgnore]
		[XmlIgnore]

		public GeneXus.Utils.GXBaseCollection<SdtTest >  gxTpr_Tests
		{
			get {
				if ( gxTv_SdtSuite_Tests == null )
				{
					gxTv_SdtSuite_Tests = new GeneXus.Utils.GXBaseCollection<SdtTest >(context, "Test", "");
				} 
				gxTv_SdtSuite_Tests_N = false;
				return gxTv_SdtSuite_Tests  ;
			}

			set {
				gxTv_SdtSuite_Tests_N = false;
				gxTv_SdtSuite_Tests = value;
				SetDirty("Tests");
			}
		}

		/// <summary>
		/// Drops the list and sets Tests_N. The next read through either accessor builds a new,
		/// empty collection.
		/// </summary>
		public void gxTv_SdtSuite_Tests_SetNull()
		{
			gxTv_SdtSuite_Tests_N = true;
			gxTv_SdtSuite_Tests = null;
		}

		/// <summary>
		/// Checks only the field and ignores Tests_N, so the two can disagree. For example, after
		/// the parameterless constructor the field is null while Tests_N is false.
		/// </summary>
		public bool gxTv_SdtSuite_Tests_IsNull()
		{
			return (gxTv_SdtSuite_Tests == null) ;
		}

		/// <summary>
		/// Returns false when the list is null or has zero items, and true when it has one or more.
		/// The REST wrapper uses this result to decide whether to emit Tests.
		/// </summary>
		public bool ShouldSerializegxTpr_Tests_GXBaseCollection_Json()
		{
			return gxTv_SdtSuite_Tests != null && ((List<SdtTest>)gxTv_SdtSuite_Tests).Count > 0;
		}

		#endregion

		public override bool ShouldSerializeSdtJson()
		{
			return true;
		}

		#region Initialization

		public void initialize()
		{
			gxTv_SdtSuite_Name = "";
			gxTv_SdtSuite_Setupobjectname = "";
			gxTv_SdtSuite_Teardownobjectname = "";
			// Only this method and gxTv_SdtSuite_Tests_SetNull set Tests_N. The collection itself
			// is left null here.
			gxTv_SdtSuite_Tests_N = true;
			return  ;
		}

		#endregion

		#region Declaration

		protected string gxTv_SdtSuite_Name;
		protected bool gxTv_SdtSuite_Continueonerror;
		protected short gxTv_SdtSuite_Retriesonerror;
		protected string gxTv_SdtSuite_Setupobjectname;
		protected string gxTv_SdtSuite_Teardownobjectname;
		protected bool gxTv_SdtSuite_Tests_N;
		protected GeneXus.Utils.GXBaseCollection<SdtTest>  gxTv_SdtSuite_Tests=null ;
		private static Hashtable mapper;
		#endregion
	}
	#region Rest interface stuff
	/// <summary>
	/// Holds no data of its own. Each member forwards to sdt, which must be set by the psdt
	/// constructor or by checkSdt.
	/// </summary>
	[DataContract(Name = @"Suite", Namespace = @"GXtest")]
	[GxUnWrappedJson()]
	public class SdtSuite_RESTInterface : GxGenericCollectionItem<SdtSuite>, System.Web.SessionState.IRequiresSessionState
	{
		public SdtSuite_RESTInterface() {  }
		public SdtSuite_RESTInterface(SdtSuite psdt) : base(psdt) {  }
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
		[DataMember(Name="ContinueOnError", Order=1)]
		public bool gxTpr_Continueonerror {
			get {
				return sdt.gxTpr_Continueonerror;
			}
			set {
				sdt.gxTpr_Continueonerror = value;
			}
		}
		[DataMember(Name="RetriesOnError", Order=2)]
		public short gxTpr_Retriesonerror {
			get {
				return sdt.gxTpr_Retriesonerror;
			}
			set {
				sdt.gxTpr_Retriesonerror = value;
			}
		}
		[DataMember(Name="SetUpObjectName", Order=3)]
		public string gxTpr_Setupobjectname {
			get {
				return sdt.gxTpr_Setupobjectname;
			}
			set {
				sdt.gxTpr_Setupobjectname = value;
			}
		}
		[DataMember(Name="TearDownObjectName", Order=4)]
		public string gxTpr_Teardownobjectname {
			get {
				return sdt.gxTpr_Teardownobjectname;
			}
			set {
				sdt.gxTpr_Teardownobjectname = value;
			}
		}
		/// <summary>
		/// Returning null together with EmitDefaultValue=false keeps Tests out of the output when
		/// the list is missing or empty. Each read wraps the list in a new GxGenericCollection.
		/// </summary>
		[DataMember(Name="Tests", Order=5, EmitDefaultValue=false)]
		public GxGenericCollection<SdtTest_RESTInterface> gxTpr_Tests
		{
			get {
				if (sdt.ShouldSerializegxTpr_Tests_GXBaseCollection_Json())
					return new GxGenericCollection<SdtTest_RESTInterface>(sdt.gxTpr_Tests);
				return null;
			}
			// Loads the incoming items into the SDT's own collection, reaching it through
			// gxTv_SdtSuite_Tests, which creates it and clears Tests_N if needed. value is
			// dereferenced directly, so it must not be null.
			set {
				value.LoadCollection(sdt.gxTpr_Tests);
			}
		}
		#endregion

		/// <summary>
		/// Typed view of the base class's Sdt. The cast throws if Sdt holds another type.
		/// </summary>
		public SdtSuite sdt
		{
			get {
				return (SdtSuite)Sdt;
			}
			set {
				Sdt = value;
			}
		}

		/// <summary>
		/// The serializer does not run constructors, so this creates an SdtSuite before any member
		/// setter forwards into it.
		/// </summary>
		[OnDeserializing]
		void checkSdt( StreamingContext ctx )
		{
			if ( sdt == null )
			{
				sdt = new SdtSuite() ;
			}
		}

	}
	#endregion
}
