using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs {
   public class datapooltest : GXProcedure
   {
      public datapooltest( )
      {
         context = new GxContext(  );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      public datapooltest( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( )
      {
         initialize();
         executePrivate();
      }

      void executePrivate( )
      {
         AV8DataPool = new readcsv(context ).executeUdp(  "data/products.csv",  ",",  true);
         new assertnumericequals(context ).execute(  3,  (decimal)(AV8DataPool.gxTpr_Rows.Count),  "Rows read") ;
         AV10GXV1 = 1;
         while ( AV10GXV1 <= AV8DataPool.gxTpr_Rows.Count )
         {
            AV9DataPoolRow = ((SdtDataPoolRow)AV8DataPool.gxTpr_Rows.Item(AV10GXV1));
            AV11Price = new getdecimalvaluefromrow(context ).executeUdp(  AV8DataPool,  AV9DataPoolRow,  "Price");
            AV12Quantity = new getintegervaluefromrow(context ).executeUdp(  AV8DataPool,  AV9DataPoolRow,  "Quantity");
            AV13Total = new getdecimalvaluefromrow(context ).executeUdp(  AV8DataPool,  AV9DataPoolRow,  "Total");
            new assertnumericequals(context ).execute(  AV13Total,  AV11Price*AV12Quantity,  StringUtil.Format( "Total of %1", new getvaluefromrow(context ).executeUdp(  AV8DataPool,  AV9DataPoolRow,  "Product"), "", "", "", "", "", "", "", "")) ;
            AV14Available = new getbooleanvaluefromrow(context ).executeUdp(  AV8DataPool,  AV9DataPoolRow,  "Available");
            AV15Released = new getdatevaluefromrow(context ).executeUdp(  AV8DataPool,  AV9DataPoolRow,  "Released");
            new assertboolequals(context ).execute(  AV14Available,  (AV12Quantity!=3),  "Available unless three in stock") ;
            new asserttrue(context ).execute(  (DateTimeUtil.Year( AV15Released)>=2023),  "Released since 2023") ;
            AV10GXV1 = (int)(AV10GXV1+1);
         }
         cleanup();
      }

      public override void cleanup( )
      {
         ExitApp();
      }

      public override void initialize( )
      {
         AV8DataPool = new SdtDataPool(context);
         AV9DataPoolRow = new SdtDataPoolRow(context);
         AV15Released = DateTime.MinValue;
      }

      private int AV10GXV1 ;
      private decimal AV11Price ;
      private long AV12Quantity ;
      private decimal AV13Total ;
      private bool AV14Available ;
      private DateTime AV15Released ;
      private SdtDataPool AV8DataPool ;
      private SdtDataPoolRow AV9DataPoolRow ;
   }

}
