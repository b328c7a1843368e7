/*
 * Holds a table of strings as a header list plus a collection of rows, and exposes it to GeneXus
 * code, XML/SOAP serializers and a DataContract REST wrapper. Each collection sits in a protected
 * field with a companion _N flag. Constructing with a context sets both flags, reading or
 * assigning through a gxTpr_ property clears them, and the SetNull methods set them again. The
 * getters create an empty collection when the field is null. SdtDataPool_RESTInterface wraps an
 * instance and hands a collection out only when it holds items, so empty members drop out of the
 * JSON.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Web.SessionState;
using GeneXus.Utils;
using GeneXus.Xml;
using GeneXus.Application;
using System.Xml.Serialization;

namespace EldeRen.Programs.gxtest
{
	[XmlSerializerFormat]
	[XmlRoot(ElementName="DataPool")]
	[XmlType(TypeName="DataPool" , Namespace="GXtest" )]
	[Serializable]
	public class SdtDataPool : GxUserType
	{
		public SdtDataPool( )
		{
		}

		/// <summary>
		/// Only this constructor runs initialize, so an instance built with the parameterless one
		/// starts with both _N flags false and no context for the Rows collection it creates later.
		/// </summary>
		public SdtDataPool( IGxContext context )
		{
			this.context = context;
			initialize();
		}

		public override  string JsonMap( string value )
		{
			// mapper is static and nothing in this class adds entries, so every lookup returns
			// null, which is what a Hashtable gives for a missing key.
			if ( mapper == null )
			{
				mapper = new Hashtable();
			}
			return (string)mapper[value]; ;
		}

		public override  void ToJSON()
		{
			ToJSON(true) ;
			return;
		}

		/// <summary>
		/// A collection is written whenever its field is non-null, even when it is empty. The REST
		/// wrapper below leaves empty ones out instead.
		/// </summary>
		public override  void ToJSON( bool includeState )
		{
			if ( gxTv_SdtDataPool_Headers != null )
			{
				AddObjectProperty("Headers", gxTv_SdtDataPool_Headers, false);
			}
			if ( gxTv_SdtDataPool_Rows != null )
			{
				AddObjectProperty("Rows", gxTv_SdtDataPool_Rows, false);
			}
			return;
		}

		/// <summary>
		/// This is the view used by the XML and SOAP serializers. It creates the list on demand,
		/// but unlike gxTpr_Headers it leaves the _N flag alone on read and does not call SetDirty
		/// on write.
		/// </summary>
		[SoapElement(ElementName="Headers")]
		[XmlArray(ElementName="Headers")]
		[XmlArrayItem(ElementName="Header", IsNullable=false)]
		public GxSimpleCollection<string> gxTpr_Headers_GxSimpleCollection
		{
			get {
				if ( gxTv_SdtDataPool_Headers == null )
				{
					gxTv_SdtDataPool_Headers = new GxSimpleCollection<string>();
				}
				return gxTv_SdtDataPool_Headers;
			}
			set {
				gxTv_SdtDataPool_Headers_N = false;
				gxTv_SdtDataPool_Headers = value;
			}
		}

		[SoapIgnore]
		[XmlIgnore]
		public GxSimpleCollection<string> gxTpr_Headers
		{
			get {
				if ( gxTv_SdtDataPool_Headers == null )
				{
					gxTv_SdtDataPool_Headers = new GxSimpleCollection<string>();
				}
				gxTv_SdtDataPool_Headers_N = false;
				return gxTv_SdtDataPool_Headers ;
			}
			set {
				gxTv_SdtDataPool_Headers_N = false;
				gxTv_SdtDataPool_Headers = value;
				SetDirty("Headers");
			}
		}

		public void gxTv_SdtDataPool_Headers_SetNull()
		{
			gxTv_SdtDataPool_Headers_N = true;
			gxTv_SdtDataPool_Headers = null;
		}

		/// <summary>
		/// This tests the field only, not the _N flag, so once any getter has run it returns false
		/// even for an empty list.
		/// </summary>
		public bool gxTv_SdtDataPool_Headers_IsNull()
		{
			return (gxTv_SdtDataPool_Headers==null) ;
		}

		/// <summary>
		/// Returns true only for a non-null list with at least one header. The REST wrapper relies
		/// on this to emit or drop the member.
		/// </summary>
		public bool ShouldSerializegxTpr_Headers_GxSimpleCollection_Json()
		{
			return ((gxTv_SdtDataPool_Headers!=null)&&(gxTv_SdtDataPool_Headers.Count>0)) ;
		}

		[SoapElement(ElementName="Rows")]
		[XmlArray(ElementName="Rows")]
		[XmlArrayItem(ElementName="Row", IsNullable=false)]
		public GXBaseCollection<SdtDataPoolRow> gxTpr_Rows_GXBaseCollection
		{
			get {
				if ( gxTv_SdtDataPool_Rows == null )
				{
					gxTv_SdtDataPool_Rows = new GXBaseCollection<SdtDataPoolRow>( context, "DataPoolRow", "");
				}
				return gxTv_SdtDataPool_Rows;
			}
			set {
				gxTv_SdtDataPool_Rows_N = false;
				gxTv_SdtDataPool_Rows = value;
			}
		}

		[SoapIgnore]
		[XmlIgnore]
		public GXBaseCollection<SdtDataPoolRow> gxTpr_Rows
		{
			get {
				if ( gxTv_SdtDataPool_Rows == null )
				{
					gxTv_SdtDataPool_Rows = new GXBaseCollection<SdtDataPoolRow>( context, "DataPoolRow", "");
				}
				gxTv_SdtDataPool_Rows_N = false;
				return gxTv_SdtDataPool_Rows ;
			}
			set {
				gxTv_SdtDataPool_Rows_N = false;
				gxTv_SdtDataPool_Rows = value;
				SetDirty("Rows");
			}
		}

		public void gxTv_SdtDataPool_Rows_SetNull()
		{
			gxTv_SdtDataPool_Rows_N = true;
			gxTv_SdtDataPool_Rows = null;
		}

		public bool gxTv_SdtDataPool_Rows_IsNull()
		{
			return (gxTv_SdtDataPool_Rows==null) ;
		}

		public bool ShouldSerializegxTpr_Rows_GXBaseCollection_Json()
		{
			return ((gxTv_SdtDataPool_Rows!=null)&&(gxTv_SdtDataPool_Rows.Count>0)) ;
		}

		/// <summary>
		/// Returns true when either collection has items. For example, zero headers and two rows
		/// still gives true.
		/// </summary>
		public override bool ShouldSerializeSdtJson()
		{
			return  ShouldSerializegxTpr_Headers_GxSimpleCollection_Json()  || ShouldSerializegxTpr_Rows_GXBaseCollection_Json()  ;
		}

		public void initialize( )
		{
			gxTv_SdtDataPool_Headers_N = true;
			gxTv_SdtDataPool_Rows_N = true;
			return  ;
		}

		private static Hashtable mapper;
		protected bool gxTv_SdtDataPool_Headers_N;
		protected GxSimpleCollection<string> gxTv_SdtDataPool_Headers=null ;
		protected bool gxTv_SdtDataPool_Rows_N;
		protected GXBaseCollection<SdtDataPoolRow> gxTv_SdtDataPool_Rows=null ;
	}

	[DataContract(Name=@"DataPool", Namespace="GXtest")]
	[GxUnWrappedJson]
	public class SdtDataPool_RESTInterface : GxGenericCollectionItem<SdtDataPool>, IRequiresSessionState
	{
		public SdtDataPool_RESTInterface( ) : base()
		{
		}

		public SdtDataPool_RESTInterface( SdtDataPool psdt ) : base(psdt)
		{
		}

		[DataMember(Name="Headers", Order=0 , EmitDefaultValue=false)]
		 public GxSimpleCollection<string> gxTpr_Headers
		{
			// An empty or missing list comes back as null, and EmitDefaultValue=false then leaves
			// Headers out of the output.
			get { 
				if (sdt.ShouldSerializegxTpr_Headers_GxSimpleCollection_Json())
				{
					return sdt.gxTpr_Headers;}
				else
				{
					return null;}
			}
			set { 
				sdt.gxTpr_Headers = value;
			}
		}

		[DataMember(Name="Rows", Order=1 , EmitDefaultValue=false)]
		 public GxGenericCollection<SdtDataPoolRow_RESTInterface> gxTpr_Rows
		{
			get { 
				if (sdt.ShouldSerializegxTpr_Rows_GXBaseCollection_Json())
				{
					return new GxGenericCollection<SdtDataPoolRow_RESTInterface>(sdt.gxTpr_Rows);}
				else
				{
					return null;}
			}
			set { 
				// Incoming REST items are passed to LoadCollection together with the pool's own
				// row collection, which gxTpr_Rows creates if it is absent.
				value.LoadCollection(sdt.gxTpr_Rows);
			}
		}

		public SdtDataPool sdt
		{
			get { 
				return (SdtDataPool)Sdt;
			}
			set { 
				Sdt=value;
			}
		}

		/// <summary>
		/// DataContractSerializer does not run constructors, so this hook creates the wrapped pool
		/// before any member is set. Without it the Headers and Rows setters would dereference a
		/// null sdt.
		/// </summary>
		[OnDeserializing]
		void checkSdt( StreamingContext ctx )
		{
			if ( sdt == null )
			{
				sdt = new SdtDataPool() ;
			}
		}
	}
}
