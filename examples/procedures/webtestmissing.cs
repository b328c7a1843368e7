using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs {
   public class webtestmissing : GXProcedure
   {
      public webtestmissing( )
      {
         context = new GxContext(  );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      public webtestmissing( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( SdtWebdriver aP0_Webdriver )
      {
         this.AV8Webdriver = aP0_Webdriver;
         initialize();
         executePrivate();
      }

      void executePrivate( )
      {
         AV8Webdriver.start();
         AV9Page = context.GetPhysicalPath() + "web/form.html";
         AV8Webdriver.go(AV9Page);
         AV8Webdriver.clickbyid("BUTTONDELETE");
         AV8Webdriver.end();
         cleanup();
      }

      public override void cleanup( )
      {
         ExitApp();
      }

      public override void initialize( )
      {
         AV9Page = "";
      }

      private string AV9Page ;
      private SdtWebdriver AV8Webdriver ;
   }

}
