/*
 * Holds two strings, an optional SdtWebSettings object and collections of SdtSuite and SdtTest
 * items, and serializes them in three ways. SdtExecutionData feeds XML and SOAP through its
 * attributed properties and the framework JSON writer through ToJSON.
 * SdtExecutionData_RESTInterface wraps an instance for DataContract JSON and forwards each member
 * to it. The object members are created lazily by their getters, so reading a property is enough
 * to make it appear in later output. The _N flags record explicit null-ness alongside the
 * references, but the IsNull methods test only the references.
 */
using System;
using System.Collections;
using GeneXus.Utils;
using GeneXus.Resources;
using GeneXus.Application;
using System.Xml.Serialization;
using EldeRen.Programs;
using GeneXus.Data;
using GeneXus.Search;
using System.Runtime.Serialization;
using System.Xml;
using System.ServiceModel;
namespace EldeRen.Programs.gxtest {
   [XmlRoot(ElementName="ExecutionData")]
   [XmlType(TypeName="ExecutionData" , Namespace="")]
   [Serializable]
   [XmlSerializerFormat]
   public class SdtExecutionData : GxUserType
   {
      /// <summary>
      /// Shared by all instances and created on the first JsonMap call; nothing in this class adds
      /// entries to it.
      /// </summary>
      private static System.Collections.Hashtable mapper;

      /// <summary>
      /// Does not call initialize, so no context is assigned here and the three _N flags keep the
      /// bool default of false, whereas the context constructor sets them to true.
      /// </summary>
      public SdtExecutionData( )
      {
         /* Constructor for serialization */
         gxTv_SdtExecutionData_Targetresultsfile = "";

         gxTv_SdtExecutionData_Internalresultsfile = "";
      }

      public SdtExecutionData(IGxContext context)
      {
         this.context = context;
         initialize();
      }

      /// <summary>
      /// Looks up a JSON name in the static mapper; because the class adds no entries, each lookup
      /// hits a missing key, for which Hashtable returns null.
      /// </summary>
      public override string JsonMap( string value )
      {
         if ( mapper == null )
         {
            mapper = new System.Collections.Hashtable();
         }
         return (string)(mapper[value]);
      }

      public override void ToJSON( )
      {
         ToJSON( true) ;
         return;
      }

      public override void ToJSON( bool includeState )
      {
         // The two strings are always written, even when they are the empty strings set by the
         // constructors. The three object members are written only when their fields are non-null,
         // so reading one of their getters beforehand makes an empty WebSettings, Suites or Tests
         // appear.
         AddObjectProperty("TargetResultsFile", gxTv_SdtExecutionData_Targetresultsfile, false);

         AddObjectProperty("InternalResultsFile", gxTv_SdtExecutionData_Internalresultsfile, false);

         if ( gxTv_SdtExecutionData_Websettings != null )
         {
            AddObjectProperty("WebSettings", gxTv_SdtExecutionData_Websettings, false);
         }
         if ( gxTv_SdtExecutionData_Suites != null )
         {
            AddObjectProperty("Suites", gxTv_SdtExecutionData_Suites, false);
         }
         if ( gxTv_SdtExecutionData_Tests != null )
         {
            AddObjectProperty("Tests", gxTv_SdtExecutionData_Tests, false);
         }
         return  ;
      }

      [XmlElement(ElementName="TargetResultsFile")]
      [SoapElement(ElementName="TargetResultsFile" )]
      public string gxTpr_Targetresultsfile
      {
         get {
            return gxTv_SdtExecutionData_Targetresultsfile ;
         }

         set {
            gxTv_SdtExecutionData_Targetresultsfile = value;
            SetDirty("Targetresultsfile");
         }

      }

      [SoapElement(ElementName="InternalResultsFile" )]
      [XmlElement(ElementName="InternalResultsFile")]
      public string gxTpr_Internalresultsfile
      {
         get {
            return gxTv_SdtExecutionData_Internalresultsfile ;
         }

         set {
            gxTv_SdtExecutionData_Internalresultsfile = value;
            SetDirty("Internalresultsfile");
         }

      }

      /// <summary>
      /// The getter creates an empty SdtWebSettings with this object's context on first read, so it
      /// never returns null. The setter accepts null and marks the member dirty, but leaves the _N
      /// flag unchanged.
      /// </summary>
      [XmlElement(ElementName="WebSettings")]
      [SoapElement(ElementName="WebSettings")]
      public SdtWebSettings gxTpr_Websettings
      {
         get {
            if ( gxTv_SdtExecutionData_Websettings == null )
            {
               gxTv_SdtExecutionData_Websettings = new SdtWebSettings(context);
            }
            return gxTv_SdtExecutionData_Websettings ;
         }

         set {
            gxTv_SdtExecutionData_Websettings = value;
            SetDirty("Websettings");
         }

      }

      /// <summary>
      /// Sets the flag and drops the reference; a later getter read recreates an empty object while
      /// the flag stays true, since nothing in this class sets it back to false.
      /// </summary>
      public void gxTv_SdtExecutionData_Websettings_SetNull()
      {
         gxTv_SdtExecutionData_Websettings_N = true;
         gxTv_SdtExecutionData_Websettings = null;
         return  ;
      }

      /// <summary>
      /// Tests only the reference, not the _N flag, so after any getter read it reports false even
      /// if SetNull was called before.
      /// </summary>
      public bool gxTv_SdtExecutionData_Websettings_IsNull()
      {
         if ( gxTv_SdtExecutionData_Websettings == null )
         {
            return true ;
         }
         return false ;
      }

        /// <summary>
        /// The REST wrapper calls this to decide whether to emit WebSettings; it does not trigger
        /// lazy creation.
        /// </summary>
        public bool ShouldSerializegxTpr_Websettings_Json()
        {
            return gxTv_SdtExecutionData_Websettings!=null;
        }

      /// <summary>
      /// XML/SOAP view of the Suites field, writing each item as an Item element. Its setter does
      /// not call SetDirty, and its getter leaves the _N flag as it is.
      /// </summary>
      [XmlArray(ElementName="Suites" )]
      [SoapElement(ElementName="Suites" )]
      [XmlArrayItem(ElementName="Item", IsNullable=false )]
      public GXBaseCollection<SdtSuite> gxTpr_Suites_GXBaseCollection
      {
         get {
            if ( gxTv_SdtExecutionData_Suites == null )
            {
               gxTv_SdtExecutionData_Suites = new GXBaseCollection<SdtSuite>( context, "Suite", "");
            }
            return gxTv_SdtExecutionData_Suites ;
         }

         set {
            gxTv_SdtExecutionData_Suites_N = false;
            gxTv_SdtExecutionData_Suites = value;
         }

      }

      /// <summary>
      /// Program-facing view, hidden from XML. Unlike the serializer view, reading it clears the _N
      /// flag and setting it marks Suites dirty.
      /// </summary>
      [XmlIgnore]
      [SoapIgnore]
      public GXBaseCollection<SdtSuite> gxTpr_Suites
      {
         get {
            if ( gxTv_SdtExecutionData_Suites == null )
            {
               gxTv_SdtExecutionData_Suites = new GXBaseCollection<SdtSuite>( context, "Suite", "");
            }
            gxTv_SdtExecutionData_Suites_N = false;
            return gxTv_SdtExecutionData_Suites ;
         }

         set {
            gxTv_SdtExecutionData_Suites_N = false;
            gxTv_SdtExecutionData_Suites = value;
            SetDirty("Suites");
         }

      }

      public void gxTv_SdtExecutionData_Suites_SetNull()
      {
         gxTv_SdtExecutionData_Suites_N = true;
         gxTv_SdtExecutionData_Suites = null;
         return  ;
      }

      public bool gxTv_SdtExecutionData_Suites_IsNull()
      {
         if ( gxTv_SdtExecutionData_Suites == null )
         {
            return true ;
         }
         return false ;
      }

        /// <summary>
        /// Unlike WebSettings, an allocated but empty collection counts as absent, so the REST
        /// wrapper omits Suites when Count is zero.
        /// </summary>
        public bool ShouldSerializegxTpr_Suites_GXBaseCollection_Json()
        {
            return (gxTv_SdtExecutionData_Suites != null) && (gxTv_SdtExecutionData_Suites.Count > 0);
        }

      /// <summary>
      /// Same two-view pattern as Suites, with SdtTest items.
      /// </summary>
      [SoapElement(ElementName="Tests" )]
      [XmlArray(ElementName="Tests" )]
      [XmlArrayItem(ElementName="Item", IsNullable=false )]
      public GXBaseCollection<SdtTest> gxTpr_Tests_GXBaseCollection
      {
         get {
            if ( gxTv_SdtExecutionData_Tests == null )
            {
               gxTv_SdtExecutionData_Tests = new GXBaseCollection<SdtTest>( context, "Test", "");
            }
            return gxTv_SdtExecutionData_Tests ;
         }

         set {
            gxTv_SdtExecutionData_Tests_N = false;
            gxTv_SdtExecutionData_Tests = value;
         }

      }

      [XmlIgnore]
      [SoapIgnore]
      public GXBaseCollection<SdtTest> gxTpr_Tests
      {
         get {
            if ( gxTv_SdtExecutionData_Tests == null )
            {
               gxTv_SdtExecutionData_Tests = new GXBaseCollection<SdtTest>( context, "Test", "");
            }
            gxTv_SdtExecutionData_Tests_N = false;
            return gxTv_SdtExecutionData_Tests ;
         }

         set {
            gxTv_SdtExecutionData_Tests_N = false;
            gxTv_SdtExecutionData_Tests = value;
            SetDirty("Tests");
         }

      }

      public void gxTv_SdtExecutionData_Tests_SetNull()
      {
         gxTv_SdtExecutionData_Tests_N = true;
         gxTv_SdtExecutionData_Tests = null;
         return  ;
      }

      public bool gxTv_SdtExecutionData_Tests_IsNull()
      {
         if ( gxTv_SdtExecutionData_Tests == null )
         {
            return true ;
         }
         return false ;
      }

        public bool ShouldSerializegxTpr_Tests_GXBaseCollection_Json()
        {
            return (gxTv_SdtExecutionData_Tests != null) && (gxTv_SdtExecutionData_Tests.Count > 0);
        }

        public override bool ShouldSerializeSdtJson()
        {
            return true;
        }

      /// <summary>
      /// Run only by the context constructor. It sets both strings to empty and all three _N flags
      /// to true, and leaves the object references null until a getter or setter fills them.
      /// </summary>
      public void initialize( )
      {
         gxTv_SdtExecutionData_Targetresultsfile = "";
         gxTv_SdtExecutionData_Internalresultsfile = "";
         gxTv_SdtExecutionData_Websettings_N = true;
         gxTv_SdtExecutionData_Suites_N = true;
         gxTv_SdtExecutionData_Tests_N = true;
         return  ;
      }

      protected string gxTv_SdtExecutionData_Targetresultsfile ;
      protected string gxTv_SdtExecutionData_Internalresultsfile ;
      protected bool gxTv_SdtExecutionData_Websettings_N ;
      protected bool gxTv_SdtExecutionData_Suites_N ;
      protected bool gxTv_SdtExecutionData_Tests_N ;
      protected SdtWebSettings gxTv_SdtExecutionData_Websettings=null ;
      protected GXBaseCollection<SdtSuite> gxTv_SdtExecutionData_Suites=null ;
      protected GXBaseCollection<SdtTest> gxTv_SdtExecutionData_Tests=null ;
   }

   /// <summary>
   /// DataContract view for REST JSON. Order fixes member order from 0 to 4, and
   /// EmitDefaultValue=false drops the three object members whenever their getters return null.
   /// </summary>
   [DataContract(Name="ExecutionData" , Namespace="")]
   [GxUnWrappedJson()]
   public class SdtExecutionData_RESTInterface : GxGenericCollectionItem<SdtExecutionData>, System.Web.SessionState.IRequiresSessionState
   {

      public SdtExecutionData_RESTInterface( ) : base()
      {
      }

      public SdtExecutionData_RESTInterface( SdtExecutionData psdt ) : base(psdt)
      {
      }

      #region Json

      [DataMember(Name="TargetResultsFile", Order=0)]
      public  string gxTpr_Targetresultsfile
      {
         get {
            return sdt.gxTpr_Targetresultsfile ;
         }

         set {
            sdt.gxTpr_Targetresultsfile = value;
         }

      }

      [DataMember(Name="InternalResultsFile", Order=1)]
      public  string gxTpr_Internalresultsfile
      {
         get {
            return sdt.gxTpr_Internalresultsfile ;
         }

         set {
            sdt.gxTpr_Internalresultsfile = value;
         }

      }

      /// <summary>
      /// Builds a new wrapper on each read, and only when the field is non-null, so serializing
      /// does not create an empty WebSettings. The setter stores the wrapped object through the
      /// dirty-marking setter.
      /// </summary>
      [DataMember(Name="WebSettings", Order=2, EmitDefaultValue=false)]
      public SdtWebSettings_RESTInterface gxTpr_Websettings
      {
         get {
            if (sdt.ShouldSerializegxTpr_Websettings_Json())
               return new SdtWebSettings_RESTInterface(sdt.gxTpr_Websettings) ;
            return null;
         }

         set {
            sdt.gxTpr_Websettings = (SdtWebSettings) value.sdt;
         }

      }

      /// <summary>
      /// Returns null for a null or empty collection; otherwise it wraps the current items in a new
      /// GxGenericCollection. The setter passes sdt.gxTpr_Suites to LoadCollection, and that getter
      /// creates the collection if needed and clears the _N flag.
      /// </summary>
      [DataMember(Name="Suites", Order=3, EmitDefaultValue=false)]
      public GxGenericCollection<SdtSuite_RESTInterface> gxTpr_Suites
      {
         get {
            if (sdt.ShouldSerializegxTpr_Suites_GXBaseCollection_Json())
               return new GxGenericCollection<SdtSuite_RESTInterface>(sdt.gxTpr_Suites) ;
            return null;
         }

         set {
            value.LoadCollection(sdt.gxTpr_Suites);
         }

      }

      [DataMember(Name="Tests", Order=4, EmitDefaultValue=false)]
      public GxGenericCollection<SdtTest_RESTInterface> gxTpr_Tests
      {
         get {
            if (sdt.ShouldSerializegxTpr_Tests_GXBaseCollection_Json())
               return new GxGenericCollection<SdtTest_RESTInterface>(sdt.gxTpr_Tests) ;
            return null;
         }

         set {
            value.LoadCollection(sdt.gxTpr_Tests);
         }

      }

      #endregion

      /// <summary>
      /// Typed access to the base class's Sdt, cast to SdtExecutionData.
      /// </summary>
      public SdtExecutionData sdt
      {
         get {
            return (SdtExecutionData)Sdt;
         }

         set {
            Sdt = value;
         }

      }

      /// <summary>
      /// DataContractSerializer does not run constructors, so this supplies an instance before the
      /// members are set. It uses the parameterless constructor, which assigns no context.
      /// </summary>
      [OnDeserializing]
      void checkSdt( StreamingContext ctx )
      {
         if ( sdt == null )
         {
            sdt = new SdtExecutionData() ;
         }
      }

   }

}
