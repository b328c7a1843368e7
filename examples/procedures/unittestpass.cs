using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs {
   public class unittestpass : GXProcedure
   {
      public unittestpass( )
      {
         context = new GxContext(  );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      public unittestpass( IGxContext context )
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
         new assertnumericequals(context ).execute(  5,  AV8Total,  "Sum of two numbers") ;
         new assertstringequals(context ).execute(  "GXtest",  AV9Name,  "Trimmed name") ;
         new assertboolequals(context ).execute(  true,  (AV8Total>4),  "Total greater than four") ;
         new asserttrue(context ).execute(  (StringUtil.Len( AV9Name)==6),  "Name length") ;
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
