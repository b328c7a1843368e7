/*
 * Loads a delimited text file into an SdtDataPool. executePrivate checks that the file exists and
 * then reads it line by line, splitting each line on the separator with GxRegex.Split. When
 * headers are requested, the first line becomes the pool's headers; every other line becomes a new
 * SdtDataPoolRow whose cells are the split pieces. A missing file only shows a status message, and
 * the caller gets the empty pool created beforehand. The row readers then look up cells by
 * matching column names against these headers.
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
   public class readcsv : GXProcedure
   {
      /// <summary>
      /// Owns a new context, so cleanup closes its connections.
      /// </summary>
      public readcsv( )
      {
         context = new GeneXus.Application.GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      /// <summary>
      /// Shares the caller's context; IsMain false keeps cleanup from closing it.
      /// </summary>
      public readcsv( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( String aP0_FilePath ,
                           String aP1_Separator ,
                           bool aP2_UseHeaders ,
                           out SdtDataPool aP3_DataPool )
      {
         this.AV11FilePath = aP0_FilePath;
         this.AV14Separator = aP1_Separator;
         this.AV15UseHeaders = aP2_UseHeaders;
         // The pool is created before the run so a missing file still returns a pool, though an
         // empty one.
         this.AV8DataPool = new SdtDataPool(context) ;
         initialize();
         executePrivate();
         aP3_DataPool=this.AV8DataPool;
      }

      public SdtDataPool executeUdp( String aP0_FilePath ,
                                     String aP1_Separator ,
                                     bool aP2_UseHeaders )
      {
         execute(aP0_FilePath, aP1_Separator, aP2_UseHeaders, out aP3_DataPool);
         return AV8DataPool ;
      }

      public void executeSubmit( String aP0_FilePath ,
                                 String aP1_Separator ,
                                 bool aP2_UseHeaders ,
                                 out SdtDataPool aP3_DataPool )
      {
         readcsv objreadcsv;
         objreadcsv = new readcsv();
         objreadcsv.AV11FilePath = aP0_FilePath;
         objreadcsv.AV14Separator = aP1_Separator;
         objreadcsv.AV15UseHeaders = aP2_UseHeaders;
         objreadcsv.AV8DataPool = new SdtDataPool(context) ;
         objreadcsv.context.SetSubmitInitialConfig(context);
         objreadcsv.initialize();
         Submit( executePrivateCatch,objreadcsv);
         aP3_DataPool=this.AV8DataPool;
      }

      /// <summary>
      /// Logs a failure under "GXtestStable" and rethrows it.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((readcsv)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("GXtestStable", e) ;
            throw;
         }
      }

      void executePrivate( )
      {
         // The file is resolved through a GxFile built on the context's physical path in
         // initialize.
         AV10File.Source = AV11FilePath;
         if ( ! ( AV10File.Exists() ) )
         {
            context.StatusMessage( StringUtil.Format( "File '%1' not found", AV11FilePath, "", "", "", "", "", "", "", ""));
            // cleanup runs before the early return because the normal cleanup at the end is
            // skipped on this path.
            cleanup();
            return  ;
         }
         // The flag is copied so that only the first line is taken as headers; it is cleared as
         // soon as that happens.
         AV17headersPending = AV15UseHeaders;
         AV10File.OpenRead("");
         while ( ! AV10File.Eof )
         {
            AV12LineRead = AV10File.ReadLine();
            if ( AV17headersPending )
            {
               // The separator is passed to a regex split, so it is read as a pattern; for
               // example, "a;b;c" split on ";" gives three headers.
               AV8DataPool.gxTpr_Headers = GxRegex.Split(AV12LineRead,AV14Separator);
               AV17headersPending = false;
            }
            else
            {
               // Each line gets a new row object so the rows added to the pool are separate
               // instances.
               AV9DataPoolRow = new SdtDataPoolRow(context);
               // Rows are not checked against the header count, so a short line produces fewer
               // cells than there are headers.
               AV9DataPoolRow.gxTpr_Cells = GxRegex.Split(AV12LineRead,AV14Separator);
               AV8DataPool.gxTpr_Rows.Add(AV9DataPoolRow, 0);
            }
         }
         AV10File.Close();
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
         AV8DataPool = new SdtDataPool(context);
         AV10File = new GxFile(context.GetPhysicalPath());
         AV12LineRead = "";
         AV9DataPoolRow = new SdtDataPoolRow(context);
         context.Gx_err = 0;
      }

      private GxFile AV10File ;
      private String AV14Separator ;
      private bool AV15UseHeaders ;
      private bool AV17headersPending ;
      private String AV11FilePath ;
      private String AV12LineRead ;
      private SdtDataPoolRow AV9DataPoolRow ;
      private SdtDataPool aP3_DataPool ;
      private SdtDataPool AV8DataPool ;
   }

}
