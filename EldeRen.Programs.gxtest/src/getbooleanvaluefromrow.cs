/*
 * Reads one cell of a data pool row as a boolean, choosing the cell by the position of the column
 * name in the pool's headers. executePrivate looks up the column with IndexOf on the headers, and
 * when the returned index is positive it reads the cell at that same index in the row and converts
 * it with BooleanUtil.Val. Any other index shows a status message listing the valid headers as
 * JSON and leaves the value at false. execute, executeUdp and executeSubmit are three ways of
 * calling the same lookup, through an out parameter, a return value or Submit.
 */
using GeneXus.Utils;
using GeneXus.Resources;
using GeneXus.Procedure;
using GeneXus.XML;
using System;
using GeneXus.Data.ADO;
using GeneXus.Data;
using GeneXus.Data.NTier.ADO;
namespace EldeRen.Programs.gxtest {
   public class getbooleanvaluefromrow : GXProcedure
   {
      /// <summary>
      /// Owns its own context, so IsMain is true and cleanup closes its connections.
      /// </summary>
      public getbooleanvaluefromrow( )
      {
         context = new GeneXus.Application.GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// Shares the caller's context; IsMain false keeps cleanup from closing it.
      /// </summary>
      public getbooleanvaluefromrow( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( SdtDataPool aP0_DataPool ,
                           SdtDataPoolRow aP1_DataPoolRow ,
                           String aP2_Column ,
                           out bool aP3_Value )
      {
         this.AV9DataPool = aP0_DataPool;
         this.AV10DataPoolRow = aP1_DataPoolRow;
         this.AV8Column = aP2_Column;
         // The value is set to false before the lookup, so an unknown column returns false.
         this.AV12Value = false ;
         initialize();
         executePrivate();
         aP3_Value=this.AV12Value;
      }

      public bool executeUdp( SdtDataPool aP0_DataPool ,
                              SdtDataPoolRow aP1_DataPoolRow ,
                              String aP2_Column )
      {
         // Sends the result through the private aP3_Value field and then returns AV12Value, which
         // holds the same result.
         execute(aP0_DataPool, aP1_DataPoolRow, aP2_Column, out aP3_Value);
         return AV12Value ;
      }

      public void executeSubmit( SdtDataPool aP0_DataPool ,
                                 SdtDataPoolRow aP1_DataPoolRow ,
                                 String aP2_Column ,
                                 out bool aP3_Value )
      {
         getbooleanvaluefromrow objgetbooleanvaluefromrow;
         objgetbooleanvaluefromrow = new getbooleanvaluefromrow();
         objgetbooleanvaluefromrow.AV9DataPool = aP0_DataPool;
         objgetbooleanvaluefromrow.AV10DataPoolRow = aP1_DataPoolRow;
         objgetbooleanvaluefromrow.AV8Column = aP2_Column;
         objgetbooleanvaluefromrow.AV12Value = false ;
         objgetbooleanvaluefromrow.context.SetSubmitInitialConfig(context);
         objgetbooleanvaluefromrow.initialize();
         Submit( executePrivateCatch,objgetbooleanvaluefromrow);
         aP3_Value=this.AV12Value;
      }

      /// <summary>
      /// Submit callback that logs a failure under "GXtestStable" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((getbooleanvaluefromrow)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e) ;
            throw;
         }
      }

      void executePrivate( )
      {
         // The header position is reused as the cell position, so the row's cells must be in the
         // same order as the headers; for example, if IndexOf returns 2, Item(2) is read.
         AV11index = (short)(AV9DataPool.gxTpr_Headers.IndexOf(AV8Column));
         // Only a positive index counts as found; 0 or below takes the error branch.
         if ( AV11index > 0 )
         {
            AV12Value = BooleanUtil.Val( ((string)AV10DataPoolRow.gxTpr_Cells.Item(AV11index)));
         }
         else
         {
            // The message names the missing column and lists the valid headers as JSON, which
            // helps when the column name in the test and the header in the file differ.
            context.StatusMessage( StringUtil.Format( "error: invalid column name '%1', valid ones are: %2", AV8Column, AV9DataPool.gxTpr_Headers.ToJSonString(false), "", "", "", "", "", "", ""));
         }
         cleanup();
      }

      public override void cleanup( )
      {
         CloseOpenCursors();
         if ( IsMain )
         {
            context.CloseConnections();
         }
         ExitApp();
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         context.Gx_err = 0;
      }

      private short AV11index ;
      private bool AV12Value ;
      private String AV8Column ;
      private bool aP3_Value ;
      private SdtDataPool AV9DataPool ;
      private SdtDataPoolRow AV10DataPoolRow ;
   }

}
