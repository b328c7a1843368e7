using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using EldeRen.Cache;
using System;
using System.Collections.Generic;
using System.IO;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs {
   public class stocktest : GXProcedure
   {
      public stocktest( )
      {
         context = new GxContext(  );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      public stocktest( IGxContext context )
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
         /* Using cursor P00012 */
         AV8ProductId = 1;
         P00012_A2ProductStock = P00012( AV8ProductId);
         AV9Stock = (int)(Convert.ToInt32(P00012_A2ProductStock[0][0]));
         new assertnumericequals(context ).execute(  10,  AV9Stock,  "Stock before the sale") ;
         /* Using cursor P00013 */
         P00013( AV8ProductId);
         cleanup();
      }

      /* SELECT [ProductStock] FROM [Product] WHERE [ProductId] = @AV8ProductId: the runtime's DB cache answers first */
      List<object[]> P00012( int AV8ProductId )
      {
         string gxkey = "SELECT [ProductStock] FROM [Product] WHERE [ProductId] = " + AV8ProductId;
         CacheItem gxitem;
         if ( ! CacheFactory.Instance.Get( CacheFactory.CACHE_DB, gxkey, out gxitem) )
         {
            gxitem = new CacheItem() { Data = new List<object[]> { new object[] { int.Parse( File.ReadAllText( DatabaseFile).Trim()) } } };
            CacheFactory.Instance.Set( CacheFactory.CACHE_DB, gxkey, gxitem);
         }
         return gxitem.Data;
      }

      /* UPDATE [Product] SET [ProductStock] = [ProductStock] - 1 WHERE [ProductId] = @AV8ProductId: updates go to the database */
      void P00013( int AV8ProductId )
      {
         File.WriteAllText( DatabaseFile, (int.Parse( File.ReadAllText( DatabaseFile).Trim())-1).ToString());
      }

      public override void cleanup( )
      {
         ExitApp();
      }

      public override void initialize( )
      {
         P00012_A2ProductStock = new List<object[]>();
      }

      /* The example's database: the stock of product 1 */
      private const string DatabaseFile = "data/stock.txt" ;
      private int AV8ProductId ;
      private int AV9Stock ;
      private List<object[]> P00012_A2ProductStock ;
   }

}
