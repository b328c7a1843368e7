/*
 * Finds a column by name in a data pool's headers and returns the cell at the same position in a
 * given row, converted to a date. Headers and cells are matched purely by position, so both lists
 * must be in the same order. The three entry points, execute, executeUdp and executeSubmit, each
 * end in executePrivate. That method either sets the result or posts a status message, and then
 * runs cleanup.
 */
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
namespace EldeRen.Programs.gxtest {
   public class getdatevaluefromrow : GXProcedure {
      public getdatevaluefromrow( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores(context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// This form borrows the caller's context, so IsMain is false and cleanup leaves its
      /// connections open.
      /// </summary>
      public getdatevaluefromrow( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( SdtDataPool aP0_DataPool ,
                           SdtDataPoolRow aP1_DataPoolRow ,
                           string aP2_Column ,
                           out DateTime aP3_Value )
      {
         this.AV9DataPool = aP0_DataPool;
         this.AV10DataPoolRow = aP1_DataPoolRow;
         this.AV8Column = aP2_Column;
         this.AV12Value = DateTime.MinValue ;
         initialize();
         executePrivate();
         aP3_Value=this.AV12Value;
      }

      public DateTime executeUdp( SdtDataPool aP0_DataPool ,
                                  SdtDataPoolRow aP1_DataPoolRow ,
                                  string aP2_Column )
      {
         // The out value lands in the aP3_Value field. The caller gets AV12Value, which holds the
         // same result.
         execute(aP0_DataPool, aP1_DataPoolRow, aP2_Column, out aP3_Value);
         return AV12Value ;
      }

      public void executeSubmit( SdtDataPool aP0_DataPool ,
                                 SdtDataPoolRow aP1_DataPoolRow ,
                                 string aP2_Column ,
                                 out DateTime aP3_Value )
      {
         getdatevaluefromrow objgetdatevaluefromrow;
         objgetdatevaluefromrow = new getdatevaluefromrow();
         objgetdatevaluefromrow.AV9DataPool = aP0_DataPool;
         objgetdatevaluefromrow.AV10DataPoolRow = aP1_DataPoolRow;
         objgetdatevaluefromrow.AV8Column = aP2_Column;
         objgetdatevaluefromrow.AV12Value = DateTime.MinValue ;
         objgetdatevaluefromrow.context.SetSubmitInitialConfig(context);
         objgetdatevaluefromrow.initialize();
         // The work runs on the new instance through executePrivateCatch, which logs any exception
         // under GXtestStable and rethrows it.
         Submit( executePrivateCatch,objgetdatevaluefromrow);
         aP3_Value=this.AV12Value;
      }

      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((getdatevaluefromrow)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e);
            throw;
         }
      }

      void executePrivate( )
      {
         // If the column is absent the branch below is taken. A pool with no headers behaves the
         // same way, because the getter supplies an empty list.
         AV11index = (short)(AV9DataPool.gxTpr_Headers.IndexOf(AV8Column));
         if ( AV11index > 0 )
         {
            // CToD parses the cell text into a date. The row needs a cell at the header's
            // position, so a row with fewer cells than headers cannot be read this way.
            AV12Value = context.localUtil.CToD( ((string)AV10DataPoolRow.gxTpr_Cells.Item(AV11index)), 1);
         }
         else
         {
            // Reports the bad name together with every valid header. The result stays
            // DateTime.MinValue, which is the value execute set before running.
            context.StatusMessage( StringUtil.Format( "error: invalid column name '%1', valid ones are: %2", AV8Column, AV9DataPool.gxTpr_Headers.ToJSonString(false), "", "", "", "", "", "", "")) ;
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

      /// <summary>
      /// This resets the result and the error code, so each run of the same instance starts from
      /// DateTime.MinValue.
      /// </summary>
      public override void initialize( )
      {
         AV12Value = DateTime.MinValue;
         context.Gx_err = 0;
      }

      private short AV11index ;
      private DateTime AV12Value ;
      private string AV8Column ;
      private DateTime aP3_Value ;
      private SdtDataPool AV9DataPool ;
      private SdtDataPoolRow AV10DataPoolRow ;
   }

}
