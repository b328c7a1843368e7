/*
 * Stores a string value under a key, as the counterpart of getsession. initialize creates an XML
 * writer rooted at the context's physical path; executePrivate opens the key with it, writes a
 * UTF-8 document with one element named after the key whose content is the value, and closes the
 * writer. Each call replaces what was stored under that key, so the assert procedures read the
 * current result first and write back the extended version.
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
   public class setsession : GXProcedure
   {
      /// <summary>
      /// Owns a new context, so cleanup closes its connections.
      /// </summary>
      public setsession( )
      {
         context = new GeneXus.Application.GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// Uses the caller's context and leaves it open.
      /// </summary>
      public setsession( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( String aP0_Key ,
                           String aP1_Value )
      {
         this.AV8Key = aP0_Key;
         this.AV9Value = aP1_Value;
         initialize();
         executePrivate();
      }

      public void executeSubmit( String aP0_Key ,
                                 String aP1_Value )
      {
         setsession objsetsession;
         objsetsession = new setsession();
         objsetsession.AV8Key = aP0_Key;
         objsetsession.AV9Value = aP1_Value;
         objsetsession.context.SetSubmitInitialConfig(context);
         objsetsession.initialize();
         Submit( executePrivateCatch,objsetsession);
      }

      /// <summary>
      /// Logs a failure under "GXtestStable" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((setsession)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e) ;
            throw;
         }
      }

      void executePrivate( )
      {
         AV10XmlWriter.Open( AV8Key);
         AV10XmlWriter.WriteStartDocument("UTF-8", (short)(0));
         // The key is used both as the target opened above and as the element name, so it must be
         // valid as an XML element name.
         AV10XmlWriter.WriteElement( AV8Key, AV9Value);
         // Closing finishes the document so the next getsession call on the same key can read it.
         AV10XmlWriter.Close();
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
         AV10XmlWriter = new GeneXus.XML.GXXMLWriter(context.GetPhysicalPath());
         context.Gx_err = 0;
      }

      private String AV8Key ;
      private String AV9Value ;
      private GXXMLWriter AV10XmlWriter ;
   }

}
