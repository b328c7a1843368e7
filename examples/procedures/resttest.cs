using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs {
   public class resttest : GXProcedure
   {
      public resttest( )
      {
         context = new GxContext(  );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      public resttest( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( SdtRestSettings aP0_RestSettings )
      {
         this.AV8RestSettings = aP0_RestSettings;
         initialize();
         executePrivate();
      }

      void executePrivate( )
      {
         new assertstringequals(context ).execute(  "localhost",  AV8RestSettings.gxTpr_Host,  "Host of the service") ;
         new assertnumericequals(context ).execute(  40080,  (decimal)(AV8RestSettings.gxTpr_Port),  "Port of the service") ;
         new assertboolequals(context ).execute(  false,  AV8RestSettings.gxTpr_Secure,  "Plain HTTP") ;
         new assertstringequals(context ).execute(  "/api/v1",  AV8RestSettings.gxTpr_Baseurl,  "Base path of the service") ;
         cleanup();
      }

      public override void cleanup( )
      {
         ExitApp();
      }

      public override void initialize( )
      {
      }

      private SdtRestSettings AV8RestSettings ;
   }

}
