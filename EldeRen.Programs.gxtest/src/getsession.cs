/*
 * Reads a stored value by key, as the counterpart of setsession. initialize creates an XML reader
 * rooted at the context's physical path; executePrivate opens the key with that reader, reads one
 * node, takes its Value and closes the reader. The assert procedures use it to load the
 * accumulated test result before adding a step. execute returns the value through an out
 * parameter, executeUdp returns it directly, and executeSubmit hands a separate instance to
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
   public class getsession : GXProcedure
   {
      /// <summary>
      /// Owns a new context, so cleanup closes its connections.
      /// </summary>
      public getsession( )
      {
         context = new GeneXus.Application.GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// Shares the caller's context; IsMain false keeps its connections open.
      /// </summary>
      public getsession( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( String aP0_Key ,
                           out String aP1_Value )
      {
         this.AV8Key = aP0_Key;
         // Starts empty so a run that reads no value returns an empty string.
         this.AV9Value = "" ;
         initialize();
         executePrivate();
         aP1_Value=this.AV9Value;
      }

      public String executeUdp( String aP0_Key )
      {
         execute(aP0_Key, out aP1_Value);
         return AV9Value ;
      }

      public void executeSubmit( String aP0_Key ,
                                 out String aP1_Value )
      {
         getsession objgetsession;
         objgetsession = new getsession();
         objgetsession.AV8Key = aP0_Key;
         objgetsession.AV9Value = "" ;
         objgetsession.context.SetSubmitInitialConfig(context);
         objgetsession.initialize();
         Submit( executePrivateCatch,objgetsession);
         aP1_Value=this.AV9Value;
      }

      /// <summary>
      /// Logs a failure under "GXtestStable" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((getsession)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e) ;
            throw;
         }
      }

      void executePrivate( )
      {
         // The key is the argument given to Open, matching the key setsession writes under; only
         // one Read is done before Value is taken.
         AV10XmlReader.Open( AV8Key);
         AV10XmlReader.Read();
         AV9Value = AV10XmlReader.Value;
         // Closing right after the read releases the reader before the next setsession call
         // rewrites the same key.
         AV10XmlReader.Close();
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
         AV9Value = "";
         AV10XmlReader = new GeneXus.XML.GXXMLReader(context.GetPhysicalPath());
         context.Gx_err = 0;
      }

      private String AV8Key ;
      private String AV9Value ;
      private GXXMLReader AV10XmlReader ;
      private String aP1_Value ;
   }

}
