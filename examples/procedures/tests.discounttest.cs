/*
   The compiled form of Tests.DiscountTest, the unit test the IDE package example generates for Discount with the
   parameter values typed in the dialog, with the objects it calls (GeneXus compiles those into the application's
   common assembly): the data pool Tests.DiscountTestData as generated (ExpectedTotal still 0), its SDT and Discount.
*/
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs.tests {
   public class discounttest : GXProcedure
   {
      public discounttest( )
      {
         context = new GxContext(  );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      public discounttest( IGxContext context )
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
         AV10GXV1 = 1;
         AV9GXV2 = new discounttestdata(context ).executeUdp( );
         while ( AV10GXV1 <= AV9GXV2.Count )
         {
            AV8TestCaseData = ((SdtDiscountTestSDT)AV9GXV2.Item(AV10GXV1));
            /* Act...                       */
            AV8TestCaseData.gxTpr_Total = new EldeRen.Programs.discount(context ).executeUdp(  AV8TestCaseData.gxTpr_Amount,  AV8TestCaseData.gxTpr_Rate,  AV8TestCaseData.gxTpr_Customer);
            /* Assert...                    */
            new assertnumericequals(context ).execute(  AV8TestCaseData.gxTpr_Expectedtotal,  AV8TestCaseData.gxTpr_Total,  StringUtil.Format( "%1.ExpectedTotal: %2", AV8TestCaseData.gxTpr_Testcaseid, AV8TestCaseData.gxTpr_Msgtotal, "", "", "", "", "", "", "")) ;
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
         AV8TestCaseData = new SdtDiscountTestSDT(context);
      }

      private int AV10GXV1 ;
      private GXBaseCollection<SdtDiscountTestSDT> AV9GXV2 ;
      private SdtDiscountTestSDT AV8TestCaseData ;
   }

   public class discounttestdata : GXProcedure
   {
      public discounttestdata( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public GXBaseCollection<SdtDiscountTestSDT> executeUdp( )
      {
         Gxm2rootcol = new GXBaseCollection<SdtDiscountTestSDT>( context, "DiscountTestSDT", "");
         Gxm2rootcol.Add(Gxm1discounttestsdt( "1", 100m, 10m, "Ana"), 0);
         Gxm2rootcol.Add(Gxm1discounttestsdt( "2", 250.5m, 10m, "Bob"), 0);
         Gxm2rootcol.Add(Gxm1discounttestsdt( "3", 100m, 10m, "Bob"), 0);
         Gxm2rootcol.Add(Gxm1discounttestsdt( "4", 250.5m, 10m, "Ana"), 0);
         return Gxm2rootcol ;
      }

      SdtDiscountTestSDT Gxm1discounttestsdt( string testCaseId, decimal amount, decimal rate, string customer )
      {
         SdtDiscountTestSDT item = new SdtDiscountTestSDT(context);
         item.gxTpr_Testcaseid = testCaseId;
         item.gxTpr_Amount = amount;
         item.gxTpr_Rate = rate;
         item.gxTpr_Customer = customer;
         item.gxTpr_Expectedtotal = 0;
         item.gxTpr_Msgtotal = "";
         return item ;
      }

      private GXBaseCollection<SdtDiscountTestSDT> Gxm2rootcol ;
   }

   public class SdtDiscountTestSDT : GxUserType
   {
      public SdtDiscountTestSDT( IGxContext context )
      {
         this.context = context;
      }

      public string gxTpr_Testcaseid { get; set; }
      public decimal gxTpr_Amount { get; set; }
      public decimal gxTpr_Rate { get; set; }
      public string gxTpr_Customer { get; set; }
      public decimal gxTpr_Total { get; set; }
      public decimal gxTpr_Expectedtotal { get; set; }
      public string gxTpr_Msgtotal { get; set; }
   }
}

namespace EldeRen.Programs {
   public class discount : GXProcedure
   {
      public discount( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public decimal executeUdp( decimal aP0_Amount ,
                                 decimal aP1_Rate ,
                                 string aP2_Customer )
      {
         AV8Total = (decimal)(aP0_Amount*(1-aP1_Rate/ (decimal)(100)));
         return AV8Total ;
      }

      private decimal AV8Total ;
   }

}
