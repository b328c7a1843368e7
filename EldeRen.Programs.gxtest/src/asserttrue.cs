/*
 * Records whether a single boolean is true as a step in the test result kept under the "gxtest4"
 * key. executePrivate sets the outcome to "OK" only for a true value and fills an SdtStepResult of
 * type "True" whose expected text is the literal "true". It then loads the stored SdtTestResult
 * through getsession, adds the step and saves the result back through setsession. Successive calls
 * therefore build up a list of steps in the stored XML. execute runs on this instance;
 * executeSubmit fills a separate instance and hands it to Submit.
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
   public class asserttrue : GXProcedure
   {
      /// <summary>
      /// Owns a new context, so IsMain is true and cleanup closes its connections.
      /// </summary>
      public asserttrue( )
      {
         context = new GeneXus.Application.GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// Uses the caller's context, and IsMain false keeps cleanup from closing it.
      /// </summary>
      public asserttrue( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( bool aP0_Value ,
                           String aP1_Message )
      {
         this.AV11Value = aP0_Value;
         this.AV13Message = aP1_Message;
         // initialize allocates fresh step and test result objects and resets the outcome; it
         // leaves the value and message untouched.
         initialize();
         executePrivate();
      }

      public void executeSubmit( bool aP0_Value ,
                                 String aP1_Message )
      {
         asserttrue objasserttrue;
         objasserttrue = new asserttrue();
         objasserttrue.AV11Value = aP0_Value;
         objasserttrue.AV13Message = aP1_Message;
         objasserttrue.context.SetSubmitInitialConfig(context);
         objasserttrue.initialize();
         Submit( executePrivateCatch,objasserttrue);
      }

      /// <summary>
      /// Callback for Submit; logs a failure under "GXtestStable" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((asserttrue)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e) ;
            throw;
         }
      }

      void executePrivate( )
      {
         AV9ExecutionResult = "ERROR";
         // A false value leaves the "ERROR" set just above.
         if ( AV11Value )
         {
            AV9ExecutionResult = "OK";
         }
         AV14StepResult.gxTpr_Name = "AssertTrue";
         // The format takes only three slots here, and the remaining arguments are empty strings.
         AV14StepResult.gxTpr_Nameandparams = StringUtil.Format( "%1(%2, '%3')", AV14StepResult.gxTpr_Name, StringUtil.BoolToStr( AV11Value), AV13Message, "", "", "", "", "", "");
         AV14StepResult.gxTpr_Result = AV9ExecutionResult;
         // The expected text is a fixed literal rather than a BoolToStr result, while the obtained
         // text comes from BoolToStr.
         AV14StepResult.gxTpr_Expected = "true";
         AV14StepResult.gxTpr_Obtained = StringUtil.BoolToStr( AV11Value);
         AV14StepResult.gxTpr_Info = AV13Message;
         AV14StepResult.gxTpr_Type = "True";
         // The stored result is loaded first so earlier steps are kept, and the extended result is
         // written back under the same key.
         AV15TestResult.FromXml(new EldeRen.Programs.gxtest.getsession(context).executeUdp( "gxtest4"), null, "", "");
         AV15TestResult.gxTpr_Steps.Add(AV14StepResult, 0);
         new EldeRen.Programs.gxtest.setsession(context).execute( "gxtest4", AV15TestResult.ToXml(false, true, "", ""));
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
         AV9ExecutionResult = "";
         AV14StepResult = new SdtStepResult(context);
         AV15TestResult = new SdtTestResult(context);
         context.Gx_err = 0;
      }

      private String AV9ExecutionResult ;
      private bool AV11Value ;
      private String AV13Message ;
      private SdtStepResult AV14StepResult ;
      private SdtTestResult AV15TestResult ;
   }

}
