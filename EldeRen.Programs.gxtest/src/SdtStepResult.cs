/*
 * Holds the outcome of one executed step as a serializable record of ten strings and two 64-bit
 * integers. The record reaches XML and SOAP through the attributed gxTpr_ properties and reaches
 * JSON through ToJSON. Every property setter stores the value in its protected backing field and
 * then calls SetDirty with the member name. SdtStepResult_RESTInterface wraps an instance for
 * data-contract serialization. It forwards each member to the wrapped object and turns the two
 * integer members into strings in both directions. Before deserialization the wrapper creates an
 * empty SdtStepResult when none is attached, so incoming values always have a target.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Xml;
using System.ServiceModel;
using System.Runtime.Serialization;
using EldeRen.Programs;
using GeneXus.Application;
using GeneXus.Utils;

namespace EldeRen.Programs.gxtest
{
   /// <summary>
   /// Serializes as a root element "StepResult" with an empty namespace, matching the empty
   /// Namespace on the REST wrapper's data contract.
   /// </summary>
   [XmlRoot(ElementName="StepResult")]
   [XmlType(TypeName="StepResult" , Namespace="")]
   [Serializable]
   [XmlSerializerFormat]
   public class SdtStepResult : GxUserType
   {
      /// <summary>
      /// Sets all ten string fields to "" so that none of them starts as null. Elapsed and
      /// Linenumber keep the long default of 0, and context is not assigned on this path.
      /// </summary>
      public SdtStepResult( )
      {
         /* Constructor for serialization */
         gxTv_SdtStepResult_Type = "";
         gxTv_SdtStepResult_Name = "";
         gxTv_SdtStepResult_Nameandparams = "";
         gxTv_SdtStepResult_Result = "";
         gxTv_SdtStepResult_Expected = "";
         gxTv_SdtStepResult_Screenshot = "";
         gxTv_SdtStepResult_Obtained = "";
         gxTv_SdtStepResult_Html = "";
         gxTv_SdtStepResult_Info = "";
         gxTv_SdtStepResult_Sourceline = "";
      }
      /// <summary>
      /// Stores the context before calling initialize, which resets the same ten strings as the
      /// parameterless constructor and leaves both numeric fields at 0.
      /// </summary>
      public SdtStepResult( IGxContext context )
      {
         this.context = context;	
         initialize();
      }
      #region Json
      /// <summary>
      /// Static, so one table is shared by every instance. It is private and nothing in this class
      /// adds entries, so JsonMap returns null for any key once the table exists.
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
      /// <summary>
      /// Delegates with includeState set to true. The overload below never reads that flag, so both
      /// calls produce the same output.
      /// </summary>
      public override void ToJSON()
      {
         ToJSON(true) ;
         return;
      }
      /// <summary>
      /// Writes the twelve members in a fixed order under their external names, such as
      /// "NameAndParams" and "SourceLine", rather than the gxTpr_ property names.
      /// </summary>
      public override void ToJSON(bool includeState)
      {
         AddObjectProperty("Type", gxTpr_Type, false);
         AddObjectProperty("Name", gxTpr_Name, false);
         AddObjectProperty("NameAndParams", gxTpr_Nameandparams, false);
         AddObjectProperty("Result", gxTpr_Result, false);
         AddObjectProperty("Expected", gxTpr_Expected, false);
         AddObjectProperty("Screenshot", gxTpr_Screenshot, false);
         AddObjectProperty("Obtained", gxTpr_Obtained, false);
         AddObjectProperty("Html", gxTpr_Html, false);
         AddObjectProperty("Info", gxTpr_Info, false);
         // Elapsed is emitted as text: Str formats it 18 wide with no decimals and LTrim strips
         // the left padding, so 1500 becomes "1500". LineNumber below is passed as a long, so the
         // two integer members reach JSON in different forms.
         AddObjectProperty("Elapsed", StringUtil.LTrim( StringUtil.Str( (decimal)(gxTpr_Elapsed), 18, 0)), false);
         AddObjectProperty("SourceLine", gxTpr_Sourceline, false);
         AddObjectProperty("LineNumber", gxTpr_Linenumber, false);
         return;
      }
      #endregion

      #region Properties

      /// <summary>
      /// Each property here uses one pattern. The XML and SOAP element names come from the
      /// attributes, and the setter writes the field and then calls SetDirty with a name that
      /// capitalises only its first letter.
      /// </summary>
      [SoapElement(ElementName="Type")]
      [XmlElement(ElementName="Type")]
      public string gxTpr_Type
      {
         get {
            return gxTv_SdtStepResult_Type ;
         }
         set {
            gxTv_SdtStepResult_Type = (string)(value);
            SetDirty("Type");
         }
      }

      [SoapElement(ElementName="Name")]
      [XmlElement(ElementName="Name")]
      public string gxTpr_Name
      {
         get {
            return gxTv_SdtStepResult_Name ;
         }
         set {
            gxTv_SdtStepResult_Name = (string)(value);
            SetDirty("Name");
         }
      }

      [SoapElement(ElementName="NameAndParams")]
      [XmlElement(ElementName="NameAndParams")]
      public string gxTpr_Nameandparams
      {
         get {
            return gxTv_SdtStepResult_Nameandparams ;
         }
         set {
            gxTv_SdtStepResult_Nameandparams = (string)(value);
            // The SetDirty key "Nameandparams" differs in case from the serialized name
            // "NameAndParams". Renaming one leaves the other unchanged.
            SetDirty("Nameandparams");
         }
      }

      [SoapElement(ElementName="Result")]
      [XmlElement(ElementName="Result")]
      public string gxTpr_Result
      {
         get {
            return gxTv_SdtStepResult_Result ;
         }
         set {
            gxTv_SdtStepResult_Result = (string)(value);
            SetDirty("Result");
         }
      }

      [SoapElement(ElementName="Expected")]
      [XmlElement(ElementName="Expected")]
      public string gxTpr_Expected
      {
         get {
            return gxTv_SdtStepResult_Expected ;
         }
         set {
            gxTv_SdtStepResult_Expected = (string)(value);
            SetDirty("Expected");
         }
      }

      [SoapElement(ElementName="Screenshot")]
      [XmlElement(ElementName="Screenshot")]
      public string gxTpr_Screenshot
      {
         get {
            return gxTv_SdtStepResult_Screenshot ;
         }
         set {
            gxTv_SdtStepResult_Screenshot = (string)(value);
            SetDirty("Screenshot");
         }
      }

      [SoapElement(ElementName="Obtained")]
      [XmlElement(ElementName="Obtained")]
      public string gxTpr_Obtained
      {
         get {
            return gxTv_SdtStepResult_Obtained ;
         }
         set {
            gxTv_SdtStepResult_Obtained = (string)(value);
            SetDirty("Obtained");
         }
      }

      [SoapElement(ElementName="Html")]
      [XmlElement(ElementName="Html")]
      public string gxTpr_Html
      {
         get {
            return gxTv_SdtStepResult_Html ;
         }
         set {
            gxTv_SdtStepResult_Html = (string)(value);
            SetDirty("Html");
         }
      }

      [SoapElement(ElementName="Info")]
      [XmlElement(ElementName="Info")]
      public string gxTpr_Info
      {
         get {
            return gxTv_SdtStepResult_Info ;
         }
         set {
            gxTv_SdtStepResult_Info = (string)(value);
            SetDirty("Info");
         }
      }

      /// <summary>
      /// Stored as a 64-bit integer, while ToJSON and the REST wrapper expose it as trimmed decimal
      /// text.
      /// </summary>
      [SoapElement(ElementName="Elapsed")]
      [XmlElement(ElementName="Elapsed")]
      public long gxTpr_Elapsed
      {
         get {
            return gxTv_SdtStepResult_Elapsed ;
         }
         set {
            gxTv_SdtStepResult_Elapsed = (long)(value);
            SetDirty("Elapsed");
         }
      }

      [SoapElement(ElementName="SourceLine")]
      [XmlElement(ElementName="SourceLine")]
      public string gxTpr_Sourceline
      {
         get {
            return gxTv_SdtStepResult_Sourceline ;
         }
         set {
            gxTv_SdtStepResult_Sourceline = (string)(value);
            SetDirty("Sourceline");
         }
      }

      [SoapElement(ElementName="LineNumber")]
      [XmlElement(ElementName="LineNumber")]
      public long gxTpr_Linenumber
      {
         get {
            return gxTv_SdtStepResult_Linenumber ;
         }
         set {
            gxTv_SdtStepResult_Linenumber = (long)(value);
            SetDirty("Linenumber");
         }
      }

      /// <summary>
      /// Returns true unconditionally, with no dependence on the field values.
      /// </summary>
      public override bool ShouldSerializeSdtJson()
      {
         return true;
      }

      #endregion

      #region Initialization

      /// <summary>
      /// Resets only the ten string fields, and does so without calling SetDirty. Elapsed and
      /// Linenumber keep whatever values they already had, so calling this on a used instance does
      /// not clear them.
      /// </summary>
      public void initialize( )
      {
         gxTv_SdtStepResult_Type = "";
         gxTv_SdtStepResult_Name = "";
         gxTv_SdtStepResult_Nameandparams = "";
         gxTv_SdtStepResult_Result = "";
         gxTv_SdtStepResult_Expected = "";
         gxTv_SdtStepResult_Screenshot = "";
         gxTv_SdtStepResult_Obtained = "";
         gxTv_SdtStepResult_Html = "";
         gxTv_SdtStepResult_Info = "";
         gxTv_SdtStepResult_Sourceline = "";
         return  ;
      }



      #endregion

      #region Declaration

      protected string gxTv_SdtStepResult_Type ;
      protected string gxTv_SdtStepResult_Name ;
      protected string gxTv_SdtStepResult_Nameandparams ;
      protected string gxTv_SdtStepResult_Result ;
      protected string gxTv_SdtStepResult_Expected ;
      protected string gxTv_SdtStepResult_Screenshot ;
      protected string gxTv_SdtStepResult_Obtained ;
      protected string gxTv_SdtStepResult_Html ;
      protected string gxTv_SdtStepResult_Info ;
      protected long gxTv_SdtStepResult_Elapsed ;
      protected string gxTv_SdtStepResult_Sourceline ;
      protected long gxTv_SdtStepResult_Linenumber ;
      #endregion
   }
   /// <summary>
   /// The DataMember Order values 0 to 11 fix the JSON member order to the same sequence that
   /// ToJSON writes.
   /// </summary>
   [DataContract(Name=@"StepResult", Namespace="")]
   [GxUnWrappedJson()]
   public class SdtStepResult_RESTInterface : GxGenericCollectionItem<SdtStepResult>, System.Web.SessionState.IRequiresSessionState
   {
      public SdtStepResult_RESTInterface( ) : base()
      {	
      }

      public SdtStepResult_RESTInterface( SdtStepResult psdt ) : base(psdt)
      {	
      }

      #region Json
      /// <summary>
      /// Every member reads and writes through sdt. A null sdt makes these accessors throw
      /// NullReferenceException, and checkSdt prevents that during deserialization.
      /// </summary>
      [DataMember(Name="Type", Order=0)]
      public  string gxTpr_Type
      {
         get { 
            return sdt.gxTpr_Type;

         }
         set { 
            sdt.gxTpr_Type = (string)(value);
         }
      }

      [DataMember(Name="Name", Order=1)]
      public  string gxTpr_Name
      {
         get { 
            return sdt.gxTpr_Name;

         }
         set { 
            sdt.gxTpr_Name = (string)(value);
         }
      }

      [DataMember(Name="NameAndParams", Order=2)]
      public  string gxTpr_Nameandparams
      {
         get { 
            return sdt.gxTpr_Nameandparams;

         }
         set { 
            sdt.gxTpr_Nameandparams = (string)(value);
         }
      }

      [DataMember(Name="Result", Order=3)]
      public  string gxTpr_Result
      {
         get { 
            return sdt.gxTpr_Result;

         }
         set { 
            sdt.gxTpr_Result = (string)(value);
         }
      }

      [DataMember(Name="Expected", Order=4)]
      public  string gxTpr_Expected
      {
         get { 
            return sdt.gxTpr_Expected;

         }
         set { 
            sdt.gxTpr_Expected = (string)(value);
         }
      }

      [DataMember(Name="Screenshot", Order=5)]
      public  string gxTpr_Screenshot
      {
         get { 
            return sdt.gxTpr_Screenshot;

         }
         set { 
            sdt.gxTpr_Screenshot = (string)(value);
         }
      }

      [DataMember(Name="Obtained", Order=6)]
      public  string gxTpr_Obtained
      {
         get { 
            return sdt.gxTpr_Obtained;

         }
         set { 
            sdt.gxTpr_Obtained = (string)(value);
         }
      }

      [DataMember(Name="Html", Order=7)]
      public  string gxTpr_Html
      {
         get { 
            return sdt.gxTpr_Html;

         }
         set { 
            sdt.gxTpr_Html = (string)(value);
         }
      }

      [DataMember(Name="Info", Order=8)]
      public  string gxTpr_Info
      {
         get { 
            return sdt.gxTpr_Info;

         }
         set { 
            sdt.gxTpr_Info = (string)(value);
         }
      }

      /// <summary>
      /// The getter formats the value the same way as ToJSON. The setter converts the text with
      /// NumberUtil.Val, passing "." as the separator argument, and casts the result to long.
      /// </summary>
      [DataMember(Name="Elapsed", Order=9)]
      public  string gxTpr_Elapsed
      {
         get { 
            return StringUtil.LTrim( StringUtil.Str( (decimal)(sdt.gxTpr_Elapsed), 18, 0));

         }
         set { 
            sdt.gxTpr_Elapsed = (long)(NumberUtil.Val( value, "."));
         }
      }

      [DataMember(Name="SourceLine", Order=10)]
      public  string gxTpr_Sourceline
      {
         get { 
            return sdt.gxTpr_Sourceline;

         }
         set { 
            sdt.gxTpr_Sourceline = (string)(value);
         }
      }

      /// <summary>
      /// Unlike ToJSON, which emits LineNumber as a number, this contract exposes it as a string
      /// using the same conversion as Elapsed.
      /// </summary>
      [DataMember(Name="LineNumber", Order=11)]
      public  string gxTpr_Linenumber
      {
         get { 
            return StringUtil.LTrim( StringUtil.Str( (decimal)(sdt.gxTpr_Linenumber), 18, 0));

         }
         set { 
            sdt.gxTpr_Linenumber = (long)(NumberUtil.Val( value, "."));
         }
      }

      #endregion

      /// <summary>
      /// Casts the base class's Sdt to SdtStepResult. The cast throws InvalidCastException if some
      /// other type was stored there.
      /// </summary>
      public SdtStepResult sdt
      {
         get { 
            return (SdtStepResult)Sdt;
         }
         set { 
            Sdt = value;
         }
      }

      /// <summary>
      /// Runs before any DataMember setter is applied, so the forwarding setters always find an
      /// object to write into.
      /// </summary>
      [OnDeserializing]
      void checkSdt( StreamingContext ctx )
      {
         if ( sdt == null )
         {
            sdt = new SdtStepResult() ;
         }
      }
   }
}
