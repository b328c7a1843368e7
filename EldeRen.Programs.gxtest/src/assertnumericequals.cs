/*
 * Records one decimal equality check as a step in the test result kept under the "gxtest4" key.
 * executePrivate compares the expected and obtained values with decimal equality, builds an
 * SdtStepResult of type "Numeric" whose texts show both numbers with up to 10 decimal places, then
 * loads the stored SdtTestResult through getsession, adds the step and saves it back through
 * setsession. Since each call reads and rewrites the same stored XML, steps pile up in call order.
 * execute works on the current instance; executeSubmit fills a separate instance and passes it to
 * Submit.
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
   public class assertnumericequals : GXProcedure
   {
      /// <summary>
      /// Owns a fresh context, so IsMain is true and cleanup closes its connections.
      /// </summary>
      public assertnumericequals( )
      {
         context = new GeneXus.Application.GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// Shares the caller's context, and IsMain false stops cleanup from closing it.
      /// </summary>
      public assertnumericequals( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( decimal aP0_ExpectedValue ,
                           decimal aP1_ObtainedValue ,
                           String aP2_Message )
      {
         this.AV9ExpectedValue = aP0_ExpectedValue;
         this.AV8ObtainedValue = aP1_ObtainedValue;
         this.AV17Message = aP2_Message;
         // initialize allocates new step and test result objects for this run without clearing the
         // inputs set just above.
         initialize();
         executePrivate();
      }

      public void executeSubmit( decimal aP0_ExpectedValue ,
                                 decimal aP1_ObtainedValue ,
                                 String aP2_Message )
      {
         assertnumericequals objassertnumericequals;
         objassertnumericequals = new assertnumericequals();
         objassertnumericequals.AV9ExpectedValue = aP0_ExpectedValue;
         objassertnumericequals.AV8ObtainedValue = aP1_ObtainedValue;
         objassertnumericequals.AV17Message = aP2_Message;
         objassertnumericequals.context.SetSubmitInitialConfig(context);
         objassertnumericequals.initialize();
         Submit( executePrivateCatch,objassertnumericequals);
      }

      /// <summary>
      /// Submit callback: logs a failure under "GXtestStable" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((assertnumericequals)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e) ;
            throw;
         }
      }

      void executePrivate( )
      {
         // Stays "ERROR" unless the decimals are equal; decimal equality ignores trailing zeros,
         // so 1.0 and 1.00 count as equal.
         AV10ExecutionResult = "ERROR";
         if ( AV9ExpectedValue == AV8ObtainedValue )
         {
            AV10ExecutionResult = "OK";
         }
         AV18StepResult.gxTpr_Name = "AssertNumericEquals";
         // LTrimStr formats each value with length 28 and 10 decimals and drops leading padding,
         // so the call text shows both numbers at the same precision.
         AV18StepResult.gxTpr_Nameandparams = StringUtil.Format( "%1(%2, %3, '%4')", AV18StepResult.gxTpr_Name, StringUtil.LTrimStr( AV9ExpectedValue, 28, 10), StringUtil.LTrimStr( AV8ObtainedValue, 28, 10), AV17Message, "", "", "", "", "");
         AV18StepResult.gxTpr_Result = AV10ExecutionResult;
         // Str pads the number to 28 characters with 10 decimals, and Trim strips the padding
         // before the text is stored.
         AV18StepResult.gxTpr_Expected = StringUtil.Trim( StringUtil.Str( AV9ExpectedValue, 28, 10));
         AV18StepResult.gxTpr_Obtained = StringUtil.Trim( StringUtil.Str( AV8ObtainedValue, 28, 10));
         AV18StepResult.gxTpr_Info = AV17Message;
         AV18StepResult.gxTpr_Type = "Numeric";
         // The stored result is loaded first so the new step is added after the steps already
         // there, then the whole result is written back under the same key.
         AV19TestResult.FromXml(new EldeRen.Programs.gxtest.getsession(context).executeUdp( "gxtest4"), null, "", "");
         AV19TestResult.gxTpr_Steps.Add(AV18StepResult, 0);
         new EldeRen.Programs.gxtest.setsession(context).execute( "gxtest4", AV19TestResult.ToXml(false, true, "", ""));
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
         AV10ExecutionResult = "";
         AV18StepResult = new SdtStepResult(context);
         AV19TestResult = new SdtTestResult(context);
         context.Gx_err = 0;
      }

      private decimal AV9ExpectedValue ;
      private decimal AV8ObtainedValue ;
      private String AV10ExecutionResult ;
      private String AV17Message ;
      private SdtStepResult AV18StepResult ;
      private SdtTestResult AV19TestResult ;
   }

}
