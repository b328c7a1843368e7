/*
 * Holds Start and End timestamps, an optional SdtWebSettings object and collections of
 * SdtSuiteResult and SdtTestResult items. These are serialized to XML/SOAP, to framework JSON via
 * ToJSON, and to DataContract JSON through SdtExecutionResult_RESTInterface. Each path converts
 * the timestamps its own way: ToJSON builds the string digit by digit in scratch fields, XML uses
 * GxDatetimeString and CToD2, and REST uses TToC2 and CToT2. A format change therefore has to be
 * made in all three places. DateTime.MinValue stands for an unset time, which the XML view turns
 * into null.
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
namespace EldeRen.Programs.gxtest {
   [XmlRoot(ElementName="ExecutionResult")]
   [XmlType(TypeName="ExecutionResult" , Namespace="")]
   [Serializable]
   [XmlSerializerFormat]
   public class SdtExecutionResult : GxUserType
   {
      /// <summary>
      /// Shared by all instances and created on the first JsonMap call; nothing in this class adds
      /// entries to it.
      /// </summary>
      private static System.Collections.Hashtable mapper;

      /// <summary>
      /// Skips initialize. Both times start at DateTime.MinValue, but no context is assigned and
      /// the _N flags and scratch fields keep their defaults of false and null.
      /// </summary>
      public SdtExecutionResult( )
      {
         /* Constructor for serialization */
         gxTv_SdtExecutionResult_Start = (DateTime)(DateTime.MinValue);

         gxTv_SdtExecutionResult_End = (DateTime)(DateTime.MinValue);
      }

      public SdtExecutionResult(IGxContext context)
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
         // Formats Start as year-month-dayThour:minute:second, with no fraction or zone. Each part
         // becomes a trimmed digit string, then gets a prefix of zeros cut from "0000" or "00" to
         // reach 4 or 2 digits. For month 3, sNumToPad is "3", 2 minus 1 gives one zero and the
         // piece is "03"; a year of 987 gets one zero and becomes "0987".
         datetime_STZ = gxTpr_Start;
         sDateCnv = "";
         // DateTime years run from 1 to 9999, so the digit count is at most 4 and the pad length
         // never drops below zero.
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Year( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "0000", 1, 4-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + "-";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Month( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + "-";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Day( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + "T";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Hour( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + ":";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Minute( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + ":";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Second( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         // An unset Start (DateTime.MinValue) is still written as a full padded timestamp here
         // rather than omitted, unlike the XML view, which gives null.
         AddObjectProperty("Start", sDateCnv, false);

         // Same steps as for Start, reusing the scratch fields; a change to the format must be
         // made in both blocks.
         datetime_STZ = gxTpr_End;
         sDateCnv = "";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Year( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "0000", 1, 4-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + "-";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Month( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + "-";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Day( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + "T";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Hour( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + ":";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Minute( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         sDateCnv = sDateCnv + ":";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Second( datetime_STZ)), 10, 0));
         sDateCnv = sDateCnv + StringUtil.Substring( "00", 1, 2-StringUtil.Len( sNumToPad)) + sNumToPad;
         AddObjectProperty("End", sDateCnv, false);

         // The object members are written only when their fields are non-null, and reading one of
         // their getters beforehand makes that true.
         if ( gxTv_SdtExecutionResult_Websettings != null )
         {
            AddObjectProperty("WebSettings", gxTv_SdtExecutionResult_Websettings, false);
         }
         if ( gxTv_SdtExecutionResult_Suiteresults != null )
         {
            AddObjectProperty("SuiteResults", gxTv_SdtExecutionResult_Suiteresults, false);
         }
         if ( gxTv_SdtExecutionResult_Testresults != null )
         {
            AddObjectProperty("TestResults", gxTv_SdtExecutionResult_Testresults, false);
         }
         return  ;
      }

      /// <summary>
      /// XML/SOAP form of Start. MinValue becomes null, which XmlSerializer writes as an xsi:nil
      /// element because IsNullable is true; other values go through GxDatetimeString. The setter
      /// parses with DateTimeUtil.CToD2 and, unlike gxTpr_Start, does not call SetDirty.
      /// </summary>
      [XmlElement(ElementName="Start" , IsNullable=true )]
      [SoapElement(ElementName="Start" )]
      public string gxTpr_Start_Nullable
      {
         get {
            if ( gxTv_SdtExecutionResult_Start == DateTime.MinValue)
            {
               return null;
            }
            return new GxDatetimeString( gxTv_SdtExecutionResult_Start).value ;
         }

         set {
            gxTv_SdtExecutionResult_Start = DateTimeUtil.CToD2( value);
         }

      }

      /// <summary>
      /// Program-facing Start, hidden from XML, so the Nullable string property is the only form
      /// serialized there.
      /// </summary>
      [XmlIgnore]
      [SoapIgnore]
      public DateTime gxTpr_Start
      {
         get {
            return gxTv_SdtExecutionResult_Start ;
         }

         set {
            gxTv_SdtExecutionResult_Start = value;
            SetDirty("Start");
         }

      }

      /// <summary>
      /// Mirror of gxTpr_Start_Nullable for End, with the same MinValue-to-null rule and no
      /// SetDirty in the setter.
      /// </summary>
      [XmlElement(ElementName="End" , IsNullable=true )]
      [SoapElement(ElementName="End" )]
      public string gxTpr_End_Nullable
      {
         get {
            if ( gxTv_SdtExecutionResult_End == DateTime.MinValue)
            {
               return null;
            }
            return new GxDatetimeString( gxTv_SdtExecutionResult_End).value ;
         }

         set {
            gxTv_SdtExecutionResult_End = DateTimeUtil.CToD2( value);
         }

      }

      [XmlIgnore]
      [SoapIgnore]
      public DateTime gxTpr_End
      {
         get {
            return gxTv_SdtExecutionResult_End ;
         }

         set {
            gxTv_SdtExecutionResult_End = value;
            SetDirty("End");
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
            if ( gxTv_SdtExecutionResult_Websettings == null )
            {
               gxTv_SdtExecutionResult_Websettings = new SdtWebSettings(context);
            }
            return gxTv_SdtExecutionResult_Websettings ;
         }

         set {
            gxTv_SdtExecutionResult_Websettings = value;
            SetDirty("Websettings");
         }

      }

      /// <summary>
      /// Sets the flag and drops the reference; a later getter read recreates an empty object while
      /// the flag stays true.
      /// </summary>
      public void gxTv_SdtExecutionResult_Websettings_SetNull()
      {
         gxTv_SdtExecutionResult_Websettings_N = true;
         gxTv_SdtExecutionResult_Websettings = null;
         return  ;
      }

      /// <summary>
      /// Tests only the reference, not the _N flag, so after any getter read it reports false.
      /// </summary>
      public bool gxTv_SdtExecutionResult_Websettings_IsNull()
      {
         if ( gxTv_SdtExecutionResult_Websettings == null )
         {
            return true ;
         }
         return false ;
      }

        /// <summary>
        /// The REST wrapper calls this to decide whether to emit WebSettings, without triggering
        /// lazy creation.
        /// </summary>
        public bool ShouldSerializegxTpr_Websettings_Json()
        {
            return gxTv_SdtExecutionResult_Websettings!=null;
        }

      /// <summary>
      /// XML/SOAP view writing each item as a SuiteResult element. Its setter skips SetDirty, and
      /// its getter leaves the _N flag alone.
      /// </summary>
      [XmlArray(ElementName="SuiteResults" )]
      [SoapElement(ElementName="SuiteResults" )]
      [XmlArrayItem(ElementName="SuiteResult", IsNullable=false )]
      public GXBaseCollection<SdtSuiteResult> gxTpr_Suiteresults_GXBaseCollection
      {
         get {
            if ( gxTv_SdtExecutionResult_Suiteresults == null )
            {
               gxTv_SdtExecutionResult_Suiteresults = new GXBaseCollection<SdtSuiteResult>( context, "SuiteResult", "");
            }
            return gxTv_SdtExecutionResult_Suiteresults ;
         }

         set {
            gxTv_SdtExecutionResult_Suiteresults_N = false;
            gxTv_SdtExecutionResult_Suiteresults = value;
         }

      }

      /// <summary>
      /// Reading clears the _N flag even when the collection already existed; setting marks
      /// Suiteresults dirty.
      /// </summary>
      [XmlIgnore]
      [SoapIgnore]
      public GXBaseCollection<SdtSuiteResult> gxTpr_Suiteresults
      {
         get {
            if ( gxTv_SdtExecutionResult_Suiteresults == null )
            {
               gxTv_SdtExecutionResult_Suiteresults = new GXBaseCollection<SdtSuiteResult>( context, "SuiteResult", "");
            }
            gxTv_SdtExecutionResult_Suiteresults_N = false;
            return gxTv_SdtExecutionResult_Suiteresults ;
         }

         set {
            gxTv_SdtExecutionResult_Suiteresults_N = false;
            gxTv_SdtExecutionResult_Suiteresults = value;
            SetDirty("Suiteresults");
         }

      }

      /// <summary>
      /// Sets the flag and drops the reference; any later getter read recreates an empty collection
      /// and clears the flag again.
      /// </summary>
      public void gxTv_SdtExecutionResult_Suiteresults_SetNull()
      {
         gxTv_SdtExecutionResult_Suiteresults_N = true;
         gxTv_SdtExecutionResult_Suiteresults = null;
         return  ;
      }

      public bool gxTv_SdtExecutionResult_Suiteresults_IsNull()
      {
         if ( gxTv_SdtExecutionResult_Suiteresults == null )
         {
            return true ;
         }
         return false ;
      }

        /// <summary>
        /// An allocated but empty collection is treated as absent, so the REST view omits
        /// SuiteResults when Count is zero.
        /// </summary>
        public bool ShouldSerializegxTpr_Suiteresults_GXBaseCollection_Json()
        {
            return (gxTv_SdtExecutionResult_Suiteresults != null) && (gxTv_SdtExecutionResult_Suiteresults.Count > 0);
        }

      /// <summary>
      /// Same two-view scheme as SuiteResults, with items written as TestResult elements.
      /// </summary>
      [XmlArray(ElementName="TestResults" )]
      [SoapElement(ElementName="TestResults" )]
      [XmlArrayItem(ElementName="TestResult", IsNullable=false )]
      public GXBaseCollection<SdtTestResult> gxTpr_Testresults_GXBaseCollection
      {
         get {
            if ( gxTv_SdtExecutionResult_Testresults == null )
            {
               gxTv_SdtExecutionResult_Testresults = new GXBaseCollection<SdtTestResult>( context, "TestResult", "");
            }
            return gxTv_SdtExecutionResult_Testresults ;
         }

         set {
            gxTv_SdtExecutionResult_Testresults_N = false;
            gxTv_SdtExecutionResult_Testresults = value;
         }

      }

      [XmlIgnore]
      [SoapIgnore]
      public GXBaseCollection<SdtTestResult> gxTpr_Testresults
      {
         get {
            if ( gxTv_SdtExecutionResult_Testresults == null )
            {
               gxTv_SdtExecutionResult_Testresults = new GXBaseCollection<SdtTestResult>( context, "TestResult", "");
            }
            gxTv_SdtExecutionResult_Testresults_N = false;
            return gxTv_SdtExecutionResult_Testresults ;
         }

         set {
            gxTv_SdtExecutionResult_Testresults_N = false;
            gxTv_SdtExecutionResult_Testresults = value;
            SetDirty("Testresults");
         }

      }

      public void gxTv_SdtExecutionResult_Testresults_SetNull()
      {
         gxTv_SdtExecutionResult_Testresults_N = true;
         gxTv_SdtExecutionResult_Testresults = null;
         return  ;
      }

      public bool gxTv_SdtExecutionResult_Testresults_IsNull()
      {
         if ( gxTv_SdtExecutionResult_Testresults == null )
         {
            return true ;
         }
         return false ;
      }

        /// <summary>
        /// Null and empty both count as absent for REST output.
        /// </summary>
        public bool ShouldSerializegxTpr_Testresults_GXBaseCollection_Json()
        {
            return (gxTv_SdtExecutionResult_Testresults != null) && (gxTv_SdtExecutionResult_Testresults.Count > 0);
        }

        public override bool ShouldSerializeSdtJson()
        {
            return true;
        }

      /// <summary>
      /// Run only by the context constructor. It resets both times to MinValue, marks all three
      /// object members null through the _N flags and clears the scratch fields used by ToJSON.
      /// </summary>
      public void initialize( )
      {
         gxTv_SdtExecutionResult_Start = (DateTime)(DateTime.MinValue);

         gxTv_SdtExecutionResult_End = (DateTime)(DateTime.MinValue);

         gxTv_SdtExecutionResult_Websettings_N = true;
         gxTv_SdtExecutionResult_Suiteresults_N = true;
         gxTv_SdtExecutionResult_Testresults_N = true;
         datetime_STZ = (DateTime)( DateTime.MinValue);
         sDateCnv = "";
         sNumToPad = "";
         return  ;
      }

      /// <summary>
      /// Scratch state for ToJSON, overwritten on each call: datetime_STZ holds the time being
      /// formatted, sNumToPad the current part and sDateCnv the string built so far.
      /// </summary>
      protected string sDateCnv ;
      protected string sNumToPad ;
      protected DateTime datetime_STZ ;
      protected DateTime gxTv_SdtExecutionResult_Start ;
      protected DateTime gxTv_SdtExecutionResult_End ;
      protected bool gxTv_SdtExecutionResult_Websettings_N ;
      protected bool gxTv_SdtExecutionResult_Suiteresults_N ;
      protected bool gxTv_SdtExecutionResult_Testresults_N ;
      protected SdtWebSettings gxTv_SdtExecutionResult_Websettings=null ;
      protected GXBaseCollection<SdtSuiteResult> gxTv_SdtExecutionResult_Suiteresults=null ;
      protected GXBaseCollection<SdtTestResult> gxTv_SdtExecutionResult_Testresults=null ;
   }

   /// <summary>
   /// DataContract view for REST JSON. Start and End lack EmitDefaultValue=false, so they are
   /// always present, while the three object members are dropped when their getters return null.
   /// </summary>
   [DataContract(Name="ExecutionResult" , Namespace="")]
   [GxUnWrappedJson()]
   public class SdtExecutionResult_RESTInterface : GxGenericCollectionItem<SdtExecutionResult>, System.Web.SessionState.IRequiresSessionState
   {

      public SdtExecutionResult_RESTInterface( ) : base()
      {
      }

      public SdtExecutionResult_RESTInterface( SdtExecutionResult psdt ) : base(psdt)
      {
      }

      #region Json

      /// <summary>
      /// Converts through DateTimeUtil.TToC2 and CToT2, not the conversions used for XML or by
      /// ToJSON. The setter goes through gxTpr_Start and so marks Start dirty.
      /// </summary>
      [DataMember(Name="Start", Order=0)]
      public  string gxTpr_Start
      {
         get {
            return DateTimeUtil.TToC2( sdt.gxTpr_Start) ;
         }

         set {
            sdt.gxTpr_Start = DateTimeUtil.CToT2( value);
         }

      }

      [DataMember(Name="End", Order=1)]
      public  string gxTpr_End
      {
         get {
            return DateTimeUtil.TToC2( sdt.gxTpr_End) ;
         }

         set {
            sdt.gxTpr_End = DateTimeUtil.CToT2( value);
         }

      }

      /// <summary>
      /// Builds a new wrapper on each read, only when the field is non-null. The setter stores the
      /// wrapped object through the dirty-marking setter.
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
      /// Returns null for a null or empty collection, otherwise a new wrapper over the current
      /// items. The setter loads into sdt.gxTpr_Suiteresults, whose getter creates the collection
      /// if needed and clears its _N flag.
      /// </summary>
      [DataMember(Name="SuiteResults", Order=3, EmitDefaultValue=false)]
      public GxGenericCollection<SdtSuiteResult_RESTInterface> gxTpr_Suiteresults
      {
         get {
            if (sdt.ShouldSerializegxTpr_Suiteresults_GXBaseCollection_Json())
               return new GxGenericCollection<SdtSuiteResult_RESTInterface>(sdt.gxTpr_Suiteresults) ;
            return null;
         }

         set {
            value.LoadCollection(sdt.gxTpr_Suiteresults);
         }

      }

      [DataMember(Name="TestResults", Order=4, EmitDefaultValue=false)]
      public GxGenericCollection<SdtTestResult_RESTInterface> gxTpr_Testresults
      {
         get {
            if (sdt.ShouldSerializegxTpr_Testresults_GXBaseCollection_Json())
               return new GxGenericCollection<SdtTestResult_RESTInterface>(sdt.gxTpr_Testresults) ;
            return null;
         }

         set {
            value.LoadCollection(sdt.gxTpr_Testresults);
         }

      }

      #endregion

      /// <summary>
      /// Typed access to the base class's Sdt, cast to SdtExecutionResult.
      /// </summary>
      public SdtExecutionResult sdt
      {
         get {
            return (SdtExecutionResult)Sdt;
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
            sdt = new SdtExecutionResult() ;
         }
      }

   }

}
