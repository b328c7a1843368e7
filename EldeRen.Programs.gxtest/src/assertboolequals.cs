/*
 * Records one boolean equality check as a step in the test result stored under the "gxtest4" key.
 * executePrivate compares the two flags and fills an SdtStepResult with the step name, the
 * formatted call text, the outcome, both values, the message and the type "Bool". It then loads
 * the stored SdtTestResult through getsession, adds the step and writes the whole result back
 * through setsession. Each call reads, extends and rewrites the same stored XML, so steps
 * accumulate in the order the assertions run. execute does all of this on the current instance
 * after initialize; executeSubmit prepares a separate instance and hands it to Submit.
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
   public class assertboolequals : GXProcedure
   {
      /// <summary>
      /// Creates and owns a new context, so IsMain is true and cleanup will close that context's
      /// connections.
      /// </summary>
      public assertboolequals( )
      {
         context = new GeneXus.Application.GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// Reuses the caller's context; IsMain stays false so cleanup leaves the caller's connections
      /// open.
      /// </summary>
      public assertboolequals( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( bool aP0_ExpectedValue ,
                           bool aP1_ObtainedValue ,
                           String aP2_Message )
      {
         this.AV11ExpectedValue = aP0_ExpectedValue;
         this.AV12ObtainedValue = aP1_ObtainedValue;
         this.AV17Message = aP2_Message;
         // initialize runs after the inputs are assigned because it only resets the result fields
         // and allocates fresh step and test result objects; it does not touch the inputs.
         initialize();
         executePrivate();
      }

      public void executeSubmit( bool aP0_ExpectedValue ,
                                 bool aP1_ObtainedValue ,
                                 String aP2_Message )
      {
         assertboolequals objassertboolequals;
         objassertboolequals = new assertboolequals();
         objassertboolequals.AV11ExpectedValue = aP0_ExpectedValue;
         objassertboolequals.AV12ObtainedValue = aP1_ObtainedValue;
         objassertboolequals.AV17Message = aP2_Message;
         objassertboolequals.context.SetSubmitInitialConfig(context);
         objassertboolequals.initialize();
         Submit( executePrivateCatch,objassertboolequals);
      }

      /// <summary>
      /// Callback handed to Submit; a failure is logged to the event log under "GXtestStable" and
      /// then rethrown, so it still reaches the caller.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((assertboolequals)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e) ;
            throw;
         }
      }

      void executePrivate( )
      {
         // Defaults to failure, so any mismatch, true against false or false against true, leaves
         // "ERROR".
         AV10ExecutionResult = "ERROR";
         if ( AV11ExpectedValue == AV12ObtainedValue )
         {
            AV10ExecutionResult = "OK";
         }
         AV18StepResult.gxTpr_Name = "AssertBoolEquals";
         // The unused format slots are filled with empty strings; with message "m" the text has
         // the form AssertBoolEquals(x, y, 'm'), where x and y are the BoolToStr forms of the two
         // flags.
         AV18StepResult.gxTpr_Nameandparams = StringUtil.Format( "%1(%2, %3, '%4')", AV18StepResult.gxTpr_Name, StringUtil.BoolToStr( AV11ExpectedValue), StringUtil.BoolToStr( AV12ObtainedValue), AV17Message, "", "", "", "", "");
         AV18StepResult.gxTpr_Result = AV10ExecutionResult;
         AV18StepResult.gxTpr_Expected = StringUtil.BoolToStr( AV11ExpectedValue);
         AV18StepResult.gxTpr_Obtained = StringUtil.BoolToStr( AV12ObtainedValue);
         AV18StepResult.gxTpr_Info = AV17Message;
         AV18StepResult.gxTpr_Type = "Bool";
         // Loading before adding keeps the steps already recorded by earlier assertions; the
         // updated result is then stored again under the same key.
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

      private String AV10ExecutionResult ;
      private bool AV11ExpectedValue ;
      private bool AV12ObtainedValue ;
      private String AV17Message ;
      private SdtStepResult AV18StepResult ;
      private SdtTestResult AV19TestResult ;
   }

}
