/*
 * Records one string equality check as a step in the test result stored under the "gxtest4" key.
 * executePrivate compares the two strings with StringUtil.StrCmp and fills an SdtStepResult of
 * type "String" with the name, call text, outcome, both strings and the message. It then reads the
 * stored SdtTestResult through getsession, adds the step and writes it back through setsession.
 * Each call extends the same stored result, so steps accumulate in call order. execute runs on
 * this instance; executeSubmit fills a separate instance and passes it to Submit.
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
   public class assertstringequals : GXProcedure
   {
      /// <summary>
      /// Creates its own context, and IsMain true lets cleanup close that context's connections.
      /// </summary>
      public assertstringequals( )
      {
         context = new GeneXus.Application.GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// Borrows the caller's context; IsMain false leaves its connections open in cleanup.
      /// </summary>
      public assertstringequals( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( string aP0_ExpectedValue ,
                           string aP1_ObtainedValue ,
                           String aP2_Message )
      {
         this.AV9ExpectedValue = aP0_ExpectedValue;
         this.AV8ObtainedValue = aP1_ObtainedValue;
         this.AV17Message = aP2_Message;
         // initialize only resets the result and allocates new result objects, so the inputs
         // assigned above survive it.
         initialize();
         executePrivate();
      }

      public void executeSubmit( string aP0_ExpectedValue ,
                                 string aP1_ObtainedValue ,
                                 String aP2_Message )
      {
         assertstringequals objassertstringequals;
         objassertstringequals = new assertstringequals();
         objassertstringequals.AV9ExpectedValue = aP0_ExpectedValue;
         objassertstringequals.AV8ObtainedValue = aP1_ObtainedValue;
         objassertstringequals.AV17Message = aP2_Message;
         objassertstringequals.context.SetSubmitInitialConfig(context);
         objassertstringequals.initialize();
         Submit( executePrivateCatch,objassertstringequals);
      }

      /// <summary>
      /// Submit callback that logs any failure under "GXtestStable" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((assertstringequals)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e) ;
            throw;
         }
      }

      void executePrivate( )
      {
         AV10ExecutionResult = "ERROR";
         // Equality is decided by StrCmp returning 0, not by the == operator; any other return
         // value leaves the result at "ERROR".
         if ( StringUtil.StrCmp(AV9ExpectedValue, AV8ObtainedValue) == 0 )
         {
            AV10ExecutionResult = "OK";
         }
         AV18StepResult.gxTpr_Name = "AssertStringEquals";
         // The strings go into the call text as they are, with no quoting around them; only the
         // message is wrapped in single quotes.
         AV18StepResult.gxTpr_Nameandparams = StringUtil.Format( "%1(%2, %3, '%4')", AV18StepResult.gxTpr_Name, AV9ExpectedValue, AV8ObtainedValue, AV17Message, "", "", "", "", "");
         AV18StepResult.gxTpr_Result = AV10ExecutionResult;
         AV18StepResult.gxTpr_Expected = AV9ExpectedValue;
         AV18StepResult.gxTpr_Obtained = AV8ObtainedValue;
         AV18StepResult.gxTpr_Info = AV17Message;
         AV18StepResult.gxTpr_Type = "String";
         // Reading before adding keeps earlier steps; the extended result replaces the stored XML
         // under the same key.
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
      private string AV9ExpectedValue ;
      private string AV8ObtainedValue ;
      private String AV17Message ;
      private SdtStepResult AV18StepResult ;
      private SdtTestResult AV19TestResult ;
   }

}
