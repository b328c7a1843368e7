using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs {
   public class unittestfail : GXProcedure
   {
      public unittestfail( )
      {
         context = new GxContext(  );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      public unittestfail( IGxContext context )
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
         AV8Total = (decimal)(2+3);
         AV9Name = StringUtil.Trim( "  GXtest ");
         new assertnumericequals(context ).execute(  6,  AV8Total,  "Sum is wrong on purpose") ;
         cleanup();
      }

      public override void cleanup( )
      {
         ExitApp();
      }

      public override void initialize( )
      {
         AV9Name = "";
      }

      private decimal AV8Total ;
      private string AV9Name ;
   }

}
