/*
 * Holds one row of a data pool as a list of string cells, using the same lazy creation, null flag
 * and dirty tracking as the pool type. The XML-facing property creates the list without touching
 * the flag. gxTpr_Cells also clears the _N flag on read and calls SetDirty on write.
 * SdtDataPoolRow_RESTInterface is the DataContract view, and it returns Cells only when the list
 * has items.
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
	[XmlRoot(ElementName="DataPoolRow")]
	[XmlType(TypeName="DataPoolRow" , Namespace="GXtest" )]
	[Serializable]
	public class SdtDataPoolRow : GxUserType
	{
		public SdtDataPoolRow( )
		{
		}

		/// <summary>
		/// Only this constructor marks Cells as null through initialize. The parameterless one
		/// leaves the flag false.
		/// </summary>
		public SdtDataPoolRow( IGxContext context )
		{
			this.context = context;
			initialize();
		}

		public override  string JsonMap( string value )
		{
			// Nothing in this class adds entries to mapper, so this returns null for any key.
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

		public override  void ToJSON( bool includeState )
		{
			if ( gxTv_SdtDataPoolRow_Cells != null )
			{
				AddObjectProperty("Cells", gxTv_SdtDataPoolRow_Cells, false);
			}
			return;
		}

		[SoapElement(ElementName="Cells")]
		[XmlArray(ElementName="Cells")]
		[XmlArrayItem(ElementName="Cell", IsNullable=false)]
		public GxSimpleCollection<string> gxTpr_Cells_GxSimpleCollection
		{
			get {
				if ( gxTv_SdtDataPoolRow_Cells == null )
				{
					gxTv_SdtDataPoolRow_Cells = new GxSimpleCollection<string>();
				}
				return gxTv_SdtDataPoolRow_Cells;
			}
			set {
				gxTv_SdtDataPoolRow_Cells_N = false;
				gxTv_SdtDataPoolRow_Cells = value;
			}
		}

		[SoapIgnore]
		[XmlIgnore]
		public GxSimpleCollection<string> gxTpr_Cells
		{
			// Reading clears the null flag, so merely looking at the cells marks the row as
			// holding a value.
			get {
				if ( gxTv_SdtDataPoolRow_Cells == null )
				{
					gxTv_SdtDataPoolRow_Cells = new GxSimpleCollection<string>();
				}
				gxTv_SdtDataPoolRow_Cells_N = false;
				return gxTv_SdtDataPoolRow_Cells ;
			}
			set {
				gxTv_SdtDataPoolRow_Cells_N = false;
				gxTv_SdtDataPoolRow_Cells = value;
				SetDirty("Cells");
			}
		}

		public void gxTv_SdtDataPoolRow_Cells_SetNull()
		{
			gxTv_SdtDataPoolRow_Cells_N = true;
			gxTv_SdtDataPoolRow_Cells = null;
		}

		/// <summary>
		/// This tests the field only, so a list created by either getter counts as not null even
		/// with zero cells.
		/// </summary>
		public bool gxTv_SdtDataPoolRow_Cells_IsNull()
		{
			return (gxTv_SdtDataPoolRow_Cells==null) ;
		}

		public bool ShouldSerializegxTpr_Cells_GxSimpleCollection_Json()
		{
			return ((gxTv_SdtDataPoolRow_Cells!=null)&&(gxTv_SdtDataPoolRow_Cells.Count>0)) ;
		}

		/// <summary>
		/// A row is worth serializing only when it has at least one cell. A row whose cell list is
		/// empty gives false.
		/// </summary>
		public override bool ShouldSerializeSdtJson()
		{
			return  ShouldSerializegxTpr_Cells_GxSimpleCollection_Json()  ;
		}

		public void initialize( )
		{
			gxTv_SdtDataPoolRow_Cells_N = true;
			return  ;
		}

		private static Hashtable mapper;
		protected bool gxTv_SdtDataPoolRow_Cells_N;
		protected GxSimpleCollection<string> gxTv_SdtDataPoolRow_Cells=null ;
	}

	[DataContract(Name=@"DataPoolRow", Namespace="GXtest")]
	[GxUnWrappedJson]
	public class SdtDataPoolRow_RESTInterface : GxGenericCollectionItem<SdtDataPoolRow>, IRequiresSessionState
	{
		public SdtDataPoolRow_RESTInterface( ) : base()
		{
		}

		public SdtDataPoolRow_RESTInterface( SdtDataPoolRow psdt ) : base(psdt)
		{
		}

		[DataMember(Name="Cells", Order=0 , EmitDefaultValue=false)]
		 public GxSimpleCollection<string> gxTpr_Cells
		{
			get { 
				// An empty list is returned as null, which EmitDefaultValue=false then omits from
				// the JSON.
				if (sdt.ShouldSerializegxTpr_Cells_GxSimpleCollection_Json())
				{
					return sdt.gxTpr_Cells;}
				else
				{
					return null;}
			}
			set { 
				sdt.gxTpr_Cells = value;
			}
		}

		public SdtDataPoolRow sdt
		{
			get { 
				return (SdtDataPoolRow)Sdt;
			}
			set { 
				Sdt=value;
			}
		}

		/// <summary>
		/// DataContractSerializer skips constructors, so the wrapped row is created here before the
		/// Cells setter runs against it.
		/// </summary>
		[OnDeserializing]
		void checkSdt( StreamingContext ctx )
		{
			if ( sdt == null )
			{
				sdt = new SdtDataPoolRow() ;
			}
		}
	}
}
