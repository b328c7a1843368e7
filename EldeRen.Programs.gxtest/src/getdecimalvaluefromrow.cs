/*
 * Reads one cell from a data-pool row as a decimal, choosing the cell by the position of a named
 * column in the pool's headers. Positions are shared between headers and cells, so both lists must
 * be in the same order. execute returns the value through an out parameter and executeUdp returns
 * it directly. executeSubmit hands a freshly built instance to Submit. Every path runs
 * executePrivate, which sets the value or reports an invalid column and then calls cleanup.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
namespace EldeRen.Programs.gxtest {
   public class getdecimalvaluefromrow : GXProcedure {
      public getdecimalvaluefromrow( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores(context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// This form reuses the caller's context and sets IsMain to false, so cleanup does not close
      /// that context's connections.
      /// </summary>
      public getdecimalvaluefromrow( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( SdtDataPool aP0_DataPool ,
                           SdtDataPoolRow aP1_DataPoolRow ,
                           string aP2_Column ,
                           out decimal aP3_Value )
      {
         this.AV9DataPool = aP0_DataPool;
         this.AV10DataPoolRow = aP1_DataPoolRow;
         this.AV8Column = aP2_Column;
         // The result starts at 0, because initialize below resets only the error code and not the
         // value.
         this.AV12Value = 0 ;
         initialize();
         executePrivate();
         aP3_Value=this.AV12Value;
      }

      public decimal executeUdp( SdtDataPool aP0_DataPool ,
                                 SdtDataPoolRow aP1_DataPoolRow ,
                                 string aP2_Column )
      {
         execute(aP0_DataPool, aP1_DataPoolRow, aP2_Column, out aP3_Value);
         return AV12Value ;
      }

      public void executeSubmit( SdtDataPool aP0_DataPool ,
                                 SdtDataPoolRow aP1_DataPoolRow ,
                                 string aP2_Column ,
                                 out decimal aP3_Value )
      {
         getdecimalvaluefromrow objgetdecimalvaluefromrow;
         objgetdecimalvaluefromrow = new getdecimalvaluefromrow();
         objgetdecimalvaluefromrow.AV9DataPool = aP0_DataPool;
         objgetdecimalvaluefromrow.AV10DataPoolRow = aP1_DataPoolRow;
         objgetdecimalvaluefromrow.AV8Column = aP2_Column;
         objgetdecimalvaluefromrow.AV12Value = 0 ;
         objgetdecimalvaluefromrow.context.SetSubmitInitialConfig(context);
         objgetdecimalvaluefromrow.initialize();
         Submit( executePrivateCatch,objgetdecimalvaluefromrow);
         aP3_Value=this.AV12Value;
      }

      /// <summary>
      /// Wraps executePrivate for Submit, logging any exception under GXtestStable before
      /// rethrowing it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((getdecimalvaluefromrow)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e);
            throw;
         }
      }

      void executePrivate( )
      {
         // The header lookup result is narrowed to short and reused below as the cell position.
         AV11index = (short)(AV9DataPool.gxTpr_Headers.IndexOf(AV8Column));
         if ( AV11index > 0 )
         {
            // NumberUtil.Val parses the cell text with "." passed as its second argument. The row
            // must hold a cell at the column's position.
            AV12Value = NumberUtil.Val( ((string)AV10DataPoolRow.gxTpr_Cells.Item(AV11index)), ".");
         }
         else
         {
            // When the column is not found, the status message names the bad column and the valid
            // headers as JSON, and the result is left at 0.
            context.StatusMessage( StringUtil.Format( "error: invalid column name '%1', valid ones are: %2", AV8Column, AV9DataPool.gxTpr_Headers.ToJSonString(false), "", "", "", "", "", "", "")) ;
         }
         cleanup();
      }

      public override void cleanup( )
      {
         // Connections are closed only for an instance that built its own context through the
         // parameterless constructor.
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
      private decimal AV12Value ;
      private string AV8Column ;
      private decimal aP3_Value ;
      private SdtDataPool AV9DataPool ;
      private SdtDataPoolRow AV10DataPoolRow ;
   }

}
