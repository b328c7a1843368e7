/*
 * Holds the outcome of one test run for XML, SOAP and JSON serialization. It stores the name,
 * retry settings and counts, result, type, start and end times, elapsed time, browser details,
 * error text and a collection of StepResult entries. ToJSON builds the two timestamps by hand as
 * year-month-day "T" hour:minute:second text, using three scratch fields kept on the instance, and
 * it emits Steps only when the collection object exists. Either Steps accessor creates the
 * collection on first read, and a separate flag field tracks whether Steps is null.
 * SdtTestResult_RESTInterface wraps an instance for data-contract serialization, converting dates
 * and elapsed time to strings and wrapping each step in SdtStepResult_RESTInterface.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Xml;
using System.Web.SessionState;
using System.ServiceModel;
using System.Runtime.Serialization;
using EldeRen.Programs;
using GeneXus.Application;
using GeneXus.Utils;

namespace EldeRen.Programs.gxtest
{
   [XmlRoot(ElementName="TestResult")]
   [XmlType(TypeName="TestResult" , Namespace="")]
   [System.Serializable]
   [XmlSerializerFormat]
   public class SdtTestResult : GxUserType
   {
      /// <summary>
      /// Sets strings to "" and both dates to DateTime.MinValue, which the nullable date accessors
      /// treat as "no date". Steps stays null and Steps_N keeps its default false, unlike
      /// initialize, which sets Steps_N to true.
      /// </summary>
      public SdtTestResult( )
      {
         /* Constructor for serialization */
         gxTv_SdtTestResult_Name = "";
         gxTv_SdtTestResult_Result = "";
         gxTv_SdtTestResult_Testtype = "";
         gxTv_SdtTestResult_Start = DateTime.MinValue;
         gxTv_SdtTestResult_End = DateTime.MinValue;
         gxTv_SdtTestResult_Browser = "";
         gxTv_SdtTestResult_Browserversion = "";
         gxTv_SdtTestResult_Errormsg = "";
         gxTv_SdtTestResult_Errorstack = "";
      }
      /// <summary>
      /// Stores the context first so that Steps collections created lazily later receive it. It
      /// then runs initialize.
      /// </summary>
      public SdtTestResult( IGxContext context )
      {
         this.context = context;	
         initialize();
      }
      #region Json
      /// <summary>
      /// Private and static, and this class never adds an entry, so JsonMap returns null for every
      /// key.
      /// </summary>
      private static Hashtable mapper;
      public override string JsonMap( string value )
      {
         if (mapper == null)
         {
            mapper = new Hashtable();
         }
         return (string)mapper[value]; ;
      }
      public override void ToJSON()
      {
         ToJSON(true) ;
         return;
      }
      /// <summary>
      /// Writes the members in the same order as the REST contract's Order values, except that
      /// Steps is conditional here.
      /// </summary>
      public override void ToJSON(bool includeState)
      {
         AddObjectProperty("Name", gxTpr_Name, false);
         AddObjectProperty("RetriesOnError", gxTpr_Retriesonerror, false);
         AddObjectProperty("ContinueOnError", gxTpr_Continueonerror, false);
         AddObjectProperty("RetriesMade", gxTpr_Retriesmade, false);
         AddObjectProperty("Result", gxTpr_Result, false);
         AddObjectProperty("TestType", gxTpr_Testtype, false);
         // Each date part is converted to trimmed text and then left-padded with zeros. For
         // example, month 3 gives sNumToPad "3", the 1-based Substring takes 2-1 = 1 character of
         // "00", and the result is "03". A four-digit year takes zero pad characters.
         datetime_STZ = gxTpr_Start;
         sDateCnv = "";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Year( datetime_STZ)), 10, 0));
         // The year is padded to four digits, so a year of 987 becomes "0987".
         sDateCnv += StringUtil.Substring( ("0000"), 1, 4-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += "-";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Month( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += "-";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Day( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += "T";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Hour( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += ":";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Minute( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += ":";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Second( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         // No fractional seconds and no zone suffix are written. An unset Start
         // (DateTime.MinValue) is still emitted as year 0001 with all other parts at their
         // minimum, not omitted.
         AddObjectProperty("Start", sDateCnv, false);
         // Repeats the same steps for End, reusing the scratch fields. After the call they hold
         // End's parts, not Start's.
         datetime_STZ = gxTpr_End;
         sDateCnv = "";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Year( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("0000"), 1, 4-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += "-";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Month( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += "-";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Day( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += "T";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Hour( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += ":";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Minute( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         sDateCnv += ":";
         sNumToPad = StringUtil.Trim( StringUtil.Str( (decimal)(DateTimeUtil.Second( datetime_STZ)), 10, 0));
         sDateCnv += StringUtil.Substring( ("00"), 1, 2-StringUtil.Len( sNumToPad))+sNumToPad;
         AddObjectProperty("End", sDateCnv, false);
         // Formatted 18 wide with no decimals and then left-trimmed, so 42 becomes "42".
         AddObjectProperty("ElapsedTime", StringUtil.LTrim( StringUtil.Str( (decimal)(gxTpr_Elapsedtime), 18, 0)), false);
         AddObjectProperty("Browser", gxTpr_Browser, false);
         AddObjectProperty("BrowserVersion", gxTpr_Browserversion, false);
         AddObjectProperty("ErrorMsg", gxTpr_Errormsg, false);
         AddObjectProperty("ErrorStack", gxTpr_Errorstack, false);
         // Checks the field, not the accessor. Reading gxTpr_Steps earlier creates an empty
         // collection, and that empty collection is then emitted, whereas a never-touched or
         // SetNull'd Steps is left out.
         if ( gxTv_SdtTestResult_Steps != null )
         {
            AddObjectProperty("Steps", gxTv_SdtTestResult_Steps, false);
         }
         return;
      }
      #endregion

      #region Properties

      /// <summary>
      /// The setter writes the field and then calls SetDirty with a name capitalised only on its
      /// first letter. The scalar properties below follow the same pattern.
      /// </summary>
      [SoapElement(ElementName="Name")]
      [XmlElement(ElementName="Name")]
      public string gxTpr_Name
      {
         get {
            return gxTv_SdtTestResult_Name ;
         }
         set {
            gxTv_SdtTestResult_Name = (string)(value);
            SetDirty("Name");
         }
      }

      /// <summary>
      /// A 16-bit value, so assignments outside -32768 to 32767 do not fit. The cast in the setter
      /// is a no-op because value is already short.
      /// </summary>
      [SoapElement(ElementName="RetriesOnError")]
      [XmlElement(ElementName="RetriesOnError")]
      public short gxTpr_Retriesonerror
      {
         get {
            return gxTv_SdtTestResult_Retriesonerror ;
         }
         set {
            gxTv_SdtTestResult_Retriesonerror = (short)(value);
            SetDirty("Retriesonerror");
         }
      }

      [SoapElement(ElementName="ContinueOnError")]
      [XmlElement(ElementName="ContinueOnError")]
      public bool gxTpr_Continueonerror
      {
         get {
            return gxTv_SdtTestResult_Continueonerror ;
         }
         set {
            gxTv_SdtTestResult_Continueonerror = value;
            SetDirty("Continueonerror");
         }
      }

      [SoapElement(ElementName="RetriesMade")]
      [XmlElement(ElementName="RetriesMade")]
      public short gxTpr_Retriesmade
      {
         get {
            return gxTv_SdtTestResult_Retriesmade ;
         }
         set {
            gxTv_SdtTestResult_Retriesmade = (short)(value);
            SetDirty("Retriesmade");
         }
      }

      [SoapElement(ElementName="Result")]
      [XmlElement(ElementName="Result")]
      public string gxTpr_Result
      {
         get {
            return gxTv_SdtTestResult_Result ;
         }
         set {
            gxTv_SdtTestResult_Result = (string)(value);
            SetDirty("Result");
         }
      }

      [SoapElement(ElementName="TestType")]
      [XmlElement(ElementName="TestType")]
      public string gxTpr_Testtype
      {
         get {
            return gxTv_SdtTestResult_Testtype ;
         }
         set {
            gxTv_SdtTestResult_Testtype = (string)(value);
            SetDirty("Testtype");
         }
      }

      /// <summary>
      /// This is the XML and SOAP view of Start. DateTime.MinValue reads as null so the element is
      /// written as nil instead of a year-one date, and any other value is converted with
      /// GxDatetimeString. The setter converts text with CToD2 and, unlike gxTpr_Start, does not
      /// call SetDirty.
      /// </summary>
      [XmlElement(ElementName="Start" , IsNullable=true )]
      [SoapElement(ElementName="Start" )]
      public string gxTpr_Start_Nullable
      {
         get {
            if ( gxTv_SdtTestResult_Start == DateTime.MinValue)
               return null;
            return new GxDatetimeString(gxTv_SdtTestResult_Start).value ;
         }
         set {
            gxTv_SdtTestResult_Start = DateTimeUtil.CToD2( value);
         }
      }

      /// <summary>
      /// Hidden from XML and SOAP, which use the nullable string view above. This is the DateTime
      /// view that ToJSON and the REST wrapper read.
      /// </summary>
      [SoapIgnore]
      [XmlIgnore]
      public DateTime gxTpr_Start
      {
         get {
            return gxTv_SdtTestResult_Start ;
         }
         set {
            gxTv_SdtTestResult_Start = (DateTime)(value);
            SetDirty("Start");
         }
      }

      /// <summary>
      /// Same conversion rules as the Start pair: MinValue maps to null, and setting through this
      /// view skips SetDirty.
      /// </summary>
      [XmlElement(ElementName="End" , IsNullable=true )]
      [SoapElement(ElementName="End" )]
      public string gxTpr_End_Nullable
      {
         get {
            if ( gxTv_SdtTestResult_End == DateTime.MinValue)
               return null;
            return new GxDatetimeString(gxTv_SdtTestResult_End).value ;
         }
         set {
            gxTv_SdtTestResult_End = DateTimeUtil.CToD2( value);
         }
      }

      [SoapIgnore]
      [XmlIgnore]
      public DateTime gxTpr_End
      {
         get {
            return gxTv_SdtTestResult_End ;
         }
         set {
            gxTv_SdtTestResult_End = (DateTime)(value);
            SetDirty("End");
         }
      }

      [SoapElement(ElementName="ElapsedTime")]
      [XmlElement(ElementName="ElapsedTime")]
      public long gxTpr_Elapsedtime
      {
         get {
            return gxTv_SdtTestResult_Elapsedtime ;
         }
         set {
            gxTv_SdtTestResult_Elapsedtime = (long)(value);
            SetDirty("Elapsedtime");
         }
      }

      [SoapElement(ElementName="Browser")]
      [XmlElement(ElementName="Browser")]
      public string gxTpr_Browser
      {
         get {
            return gxTv_SdtTestResult_Browser ;
         }
         set {
            gxTv_SdtTestResult_Browser = (string)(value);
            SetDirty("Browser");
         }
      }

      [SoapElement(ElementName="BrowserVersion")]
      [XmlElement(ElementName="BrowserVersion")]
      public string gxTpr_Browserversion
      {
         get {
            return gxTv_SdtTestResult_Browserversion ;
         }
         set {
            gxTv_SdtTestResult_Browserversion = (string)(value);
            SetDirty("Browserversion");
         }
      }

      [SoapElement(ElementName="ErrorMsg")]
      [XmlElement(ElementName="ErrorMsg")]
      public string gxTpr_Errormsg
      {
         get {
            return gxTv_SdtTestResult_Errormsg ;
         }
         set {
            gxTv_SdtTestResult_Errormsg = (string)(value);
            SetDirty("Errormsg");
         }
      }

      [SoapElement(ElementName="ErrorStack")]
      [XmlElement(ElementName="ErrorStack")]
      public string gxTpr_Errorstack
      {
         get {
            return gxTv_SdtTestResult_Errorstack ;
         }
         set {
            gxTv_SdtTestResult_Errorstack = (string)(value);
            SetDirty("Errorstack");
         }
      }

      /// <summary>
      /// The XML view writes a "Steps" array with one "Step" element per item. The getter creates
      /// an empty collection, with item name "StepResult", when the field is null, but unlike
      /// gxTpr_Steps it does not clear Steps_N. The setter clears Steps_N without calling SetDirty.
      /// </summary>
      [SoapElement(ElementName="Steps" )]
      [XmlArray(ElementName="Steps"  )]
      [XmlArrayItem(ElementName="Step" , IsNullable=false )]
      public GXBaseCollection<SdtStepResult> gxTpr_Steps_GXBaseCollection
      {
         get {
            if ( gxTv_SdtTestResult_Steps == null )
            {
               gxTv_SdtTestResult_Steps = new GXBaseCollection<SdtStepResult>(context, "StepResult", "");
            }
            return gxTv_SdtTestResult_Steps ;
         }
         set {
            gxTv_SdtTestResult_Steps_N = false;
            gxTv_SdtTestResult_Steps = (GXBaseCollection<SdtStepResult>)(value);
         }
      }

      /// <summary>
      /// Reading creates the collection if needed and always clears Steps_N, so a plain read marks
      /// Steps as present. Assigning null through the setter leaves the field null with Steps_N
      /// false, and the next read creates a fresh empty collection.
      /// </summary>
      [SoapIgnore]
      [XmlIgnore]
      public GXBaseCollection<SdtStepResult> gxTpr_Steps
      {
         get {
            if ( gxTv_SdtTestResult_Steps == null )
            {
               gxTv_SdtTestResult_Steps = new GXBaseCollection<SdtStepResult>(context, "StepResult", "");
            }
            gxTv_SdtTestResult_Steps_N = false;
            return gxTv_SdtTestResult_Steps ;
         }
         set {
            gxTv_SdtTestResult_Steps_N = false;
            gxTv_SdtTestResult_Steps = (GXBaseCollection<SdtStepResult>)(value);
            SetDirty("Steps");
         }
      }

      /// <summary>
      /// Sets the flag and drops the collection. A later read through either accessor creates a new
      /// empty collection rather than returning null.
      /// </summary>
      public void gxTv_SdtTestResult_Steps_SetNull()
      {
         gxTv_SdtTestResult_Steps_N = true;
         gxTv_SdtTestResult_Steps = null;
      }

      /// <summary>
      /// Tests only the field and ignores Steps_N, so the two can disagree. After the parameterless
      /// constructor, for example, the field is null while Steps_N is false.
      /// </summary>
      public bool gxTv_SdtTestResult_Steps_IsNull()
      {
         return (gxTv_SdtTestResult_Steps==null) ;
      }

      /// <summary>
      /// True only when at least one step exists. The REST wrapper uses this check, so it omits an
      /// empty collection that ToJSON would still emit.
      /// </summary>
      public bool ShouldSerializegxTpr_Steps_GXBaseCollection_Json()
      {
         return (gxTv_SdtTestResult_Steps != null && gxTv_SdtTestResult_Steps.Count > 0) ;
      }

      public override bool ShouldSerializeSdtJson()
      {
         return true;
      }

      #endregion

      #region Initialization

      /// <summary>
      /// Sets Steps_N to true but does not create Steps. RetriesOnError, ContinueOnError,
      /// RetriesMade and ElapsedTime keep their current values.
      /// </summary>
      public void initialize( )
      {
         gxTv_SdtTestResult_Name = "";
         gxTv_SdtTestResult_Result = "";
         gxTv_SdtTestResult_Testtype = "";
         gxTv_SdtTestResult_Start = (DateTime)(DateTime.MinValue);
         gxTv_SdtTestResult_End = (DateTime)(DateTime.MinValue);
         gxTv_SdtTestResult_Browser = "";
         gxTv_SdtTestResult_Browserversion = "";
         gxTv_SdtTestResult_Errormsg = "";
         gxTv_SdtTestResult_Errorstack = "";
         gxTv_SdtTestResult_Steps_N = true;
         datetime_STZ = (DateTime)(DateTime.MinValue);
         sDateCnv = "";
         sNumToPad = "";
      }

      #endregion

      #region Declaration

      /// <summary>
      /// Scratch state used only inside ToJSON to assemble the date strings. These three fields are
      /// overwritten on every call.
      /// </summary>
      protected string sDateCnv ;
      protected string sNumToPad ;
      protected DateTime datetime_STZ ;
      protected string gxTv_SdtTestResult_Name ;
      protected short gxTv_SdtTestResult_Retriesonerror ;
      protected bool gxTv_SdtTestResult_Continueonerror ;
      protected short gxTv_SdtTestResult_Retriesmade ;
      protected string gxTv_SdtTestResult_Result ;
      protected string gxTv_SdtTestResult_Testtype ;
      protected DateTime gxTv_SdtTestResult_Start ;
      protected DateTime gxTv_SdtTestResult_End ;
      protected long gxTv_SdtTestResult_Elapsedtime ;
      protected string gxTv_SdtTestResult_Browser ;
      protected string gxTv_SdtTestResult_Browserversion ;
      protected string gxTv_SdtTestResult_Errormsg ;
      protected string gxTv_SdtTestResult_Errorstack ;
      /// <summary>
      /// Set to true by initialize and SetNull, and set to false by the setters and by reads
      /// through gxTpr_Steps.
      /// </summary>
      protected bool gxTv_SdtTestResult_Steps_N ;
      protected GXBaseCollection<SdtStepResult> gxTv_SdtTestResult_Steps=null ;
      #endregion
   }
   /// <summary>
   /// The Order values 0 to 13 fix the data-contract member order, and the empty namespace matches
   /// the XML type.
   /// </summary>
   [DataContract(Name=@"TestResult", Namespace="")]
   [GxUnWrappedJson()]
   public class SdtTestResult_RESTInterface : GxGenericCollectionItem<SdtTestResult>, System.Web.SessionState.IRequiresSessionState
   {
      public SdtTestResult_RESTInterface( ) : base()
      {	
      }

      public SdtTestResult_RESTInterface( SdtTestResult psdt ) : base(psdt)
      {	
      }

      #region Json
      [DataMember(Name="Name", Order=0)]
      public  string gxTpr_Name
      {
         get { 
            return sdt.gxTpr_Name;

         }
         set { 
            sdt.gxTpr_Name = (string)(value);
         }
      }

      [DataMember(Name="RetriesOnError", Order=1)]
      public  short gxTpr_Retriesonerror
      {
         get { 
            return sdt.gxTpr_Retriesonerror;

         }
         set { 
            sdt.gxTpr_Retriesonerror = (short)(value);
         }
      }

      [DataMember(Name="ContinueOnError", Order=2)]
      public bool gxTpr_Continueonerror
      {
         get { 
            return sdt.gxTpr_Continueonerror;

         }
         set { 
            sdt.gxTpr_Continueonerror = value;
         }
      }

      [DataMember(Name="RetriesMade", Order=3)]
      public  short gxTpr_Retriesmade
      {
         get { 
            return sdt.gxTpr_Retriesmade;

         }
         set { 
            sdt.gxTpr_Retriesmade = (short)(value);
         }
      }

      /// <summary>
      /// Trailing spaces are removed only when reading. The setter stores the text exactly as
      /// given, so a value written with trailing spaces does not read back the same.
      /// </summary>
      [DataMember(Name="Result", Order=4)]
      public  string gxTpr_Result
      {
         get { 
            return StringUtil.RTrim( sdt.gxTpr_Result);

         }
         set { 
            sdt.gxTpr_Result = (string)(value);
         }
      }

      [DataMember(Name="TestType", Order=5)]
      public  string gxTpr_Testtype
      {
         get { 
            return StringUtil.RTrim( sdt.gxTpr_Testtype);

         }
         set { 
            sdt.gxTpr_Testtype = (string)(value);
         }
      }

      /// <summary>
      /// Converts with TToC3 and CToT2 instead of ToJSON's hand-built format, so the date text
      /// follows those helpers.
      /// </summary>
      [DataMember(Name="Start", Order=6)]
      public  string gxTpr_Start
      {
         get { 
            return DateTimeUtil.TToC3( sdt.gxTpr_Start);

         }
         set { 
            sdt.gxTpr_Start = DateTimeUtil.CToT2( value);
         }
      }

      [DataMember(Name="End", Order=7)]
      public  string gxTpr_End
      {
         get { 
            return DateTimeUtil.TToC3( sdt.gxTpr_End);

         }
         set { 
            sdt.gxTpr_End = DateTimeUtil.CToT2( value);
         }
      }

      /// <summary>
      /// The getter formats like ToJSON. The setter converts with NumberUtil.Val, passing "." as
      /// the separator argument, and casts the result to long.
      /// </summary>
      [DataMember(Name="ElapsedTime", Order=8)]
      public  string gxTpr_Elapsedtime
      {
         get { 
            return StringUtil.LTrim( StringUtil.Str( (decimal)(sdt.gxTpr_Elapsedtime), 18, 0));

         }
         set { 
            sdt.gxTpr_Elapsedtime = (long)(NumberUtil.Val( value, "."));
         }
      }

      [DataMember(Name="Browser", Order=9)]
      public  string gxTpr_Browser
      {
         get { 
            return sdt.gxTpr_Browser;

         }
         set { 
            sdt.gxTpr_Browser = (string)(value);
         }
      }

      [DataMember(Name="BrowserVersion", Order=10)]
      public  string gxTpr_Browserversion
      {
         get { 
            return sdt.gxTpr_Browserversion;

         }
         set { 
            sdt.gxTpr_Browserversion = (string)(value);
         }
      }

      [DataMember(Name="ErrorMsg", Order=11)]
      public  string gxTpr_Errormsg
      {
         get { 
            return sdt.gxTpr_Errormsg;

         }
         set { 
            sdt.gxTpr_Errormsg = (string)(value);
         }
      }

      [DataMember(Name="ErrorStack", Order=12)]
      public  string gxTpr_Errorstack
      {
         get { 
            return sdt.gxTpr_Errorstack;

         }
         set { 
            sdt.gxTpr_Errorstack = (string)(value);
         }
      }

      /// <summary>
      /// The getter returns null unless the inner collection has at least one step. With
      /// EmitDefaultValue false, a missing or empty Steps is omitted. Each read builds a new
      /// wrapper collection over sdt.gxTpr_Steps.
      /// </summary>
      [DataMember(Name="Steps", Order=13, EmitDefaultValue=false)]
      public GxGenericCollection<SdtStepResult_RESTInterface> gxTpr_Steps
      {
         get {
            if (sdt.ShouldSerializegxTpr_Steps_GXBaseCollection_Json())
               return new GxGenericCollection<SdtStepResult_RESTInterface>(sdt.gxTpr_Steps);
            else
               return null;

         }

         // Loads the incoming items into sdt.gxTpr_Steps, which is created on demand. A null value
         // throws NullReferenceException.
         set {
            value.LoadCollection(sdt.gxTpr_Steps);
         }
      }

      #endregion

      /// <summary>
      /// Casts the base class's Sdt to SdtTestResult. The setter stores the object in the base, and
      /// all member accessors forward to it.
      /// </summary>
      public SdtTestResult sdt
      {
         get { 
            return (SdtTestResult)Sdt;
         }
         set { 
            Sdt = value;
         }
      }

      /// <summary>
      /// Runs before the DataMember setters, so Start, Steps and the other members have an
      /// SdtTestResult to write into.
      /// </summary>
      [OnDeserializing]
      void checkSdt( StreamingContext ctx )
      {
         if ( sdt == null )
         {
            sdt = new SdtTestResult() ;
         }
      }
   }
}
