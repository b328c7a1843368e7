using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data.NTier;
using GeneXus.Utils;
using System;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs {
   public class webtest : GXProcedure
   {
      public webtest( )
      {
         context = new GxContext(  );
         DataStoreUtil.LoadDataStores( context);
         IsMain = true;
         context.SetDefaultTheme("Carmine");
      }

      public webtest( IGxContext context )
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
         AV8Webdriver.takescreenshot("results/webtest_before.png", 0);
         AV8Webdriver.typebyid("vNAME", "Ana");
         AV8Webdriver.selectbyname("vCOUNTRY", "Argentina");
         AV8Webdriver.clickbycss("#BUTTONGREET");
         AV10Text = AV8Webdriver.gettextbyxpath("//span[@id='TXTGREETING']");
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Hello Ana from Argentina")==0), false, "Greeting by locators");
         AV10Text = AV8Webdriver.getvaluebyid("vNAME");
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Ana")==0), false, "Name by id");
         AV8Webdriver.type("&Name", "Bob");
         AV8Webdriver.select("&Country", "Brazil");
         AV8Webdriver.select("&Gender", "Female");
         AV8Webdriver.click("ButtonGreet");
         AV10Text = AV8Webdriver.gettext("TxtGreeting");
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Hello Bob from Brazil")==0), false, "Greeting by control names");
         AV10Text = AV8Webdriver.getvalue("&Country");
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "BR")==0), false, "Country code");
         AV10Text = AV8Webdriver.gettext("&Gender");
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Female")==0), false, "Gender chosen");
         AV11Rows = AV8Webdriver.getrowscount("Grid1");
         AV10Text = AV8Webdriver.gettext("&Product", 2);
         AV8Webdriver.verify(((AV11Rows==2)&&(StringUtil.StrCmp(AV10Text, "Coffee")==0)), false, "Grid rows");
         AV10Text = AV8Webdriver.gettext("control=&Product", 2);
         AV8Webdriver.typebyid("vNAME", "{TAB}");
         AV10Text = AV8Webdriver.getvalue("&Name");
         AV12Messages = AV8Webdriver.getmessages();
         AV8Webdriver.verify((AV12Messages.Count==1), false, "Message shown");
         AV8Webdriver.switchframe("FRAME1");
         AV10Text = AV8Webdriver.gettextbyid("TXTFRAME");
         AV8Webdriver.switchframe("");
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Inside the frame")==0), false, "Text in the frame");
         AV8Webdriver.clickbyid("BUTTONALERT");
         AV10Text = AV8Webdriver.getalerttext();
         AV8Webdriver.alertaccept();
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Customer saved")==0), false, "Alert text");
         AV8Webdriver.clickbylinktext("Second page");
         AV10Text = AV8Webdriver.gettitle();
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Second page")==0), false, "Second page shown");
         AV8Webdriver.takescreenshot("results/webtest_page2.png", 0);
         AV8Webdriver.goback();
         AV10Text = AV8Webdriver.gettextbyid("TEXTBLOCKNAME");
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Name")==0), false, "Back on the form");
         AV8Webdriver.verify(false, false, "A verification that fails; the test goes on");
         AV8Webdriver.verify(false);
         AV10Text = AV8Webdriver.gettextfrompdf("web/invoice.pdf");
         AV8Webdriver.verify((StringUtil.StrCmp(AV10Text, "Invoice 42 paid")==0), false, "Text of the PDF");
         AV13Similarity = AV8Webdriver.compareimage("results/webtest_before.png", "results/webtest_page2.png");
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
         AV10Text = "";
         AV12Messages = new GxSimpleCollection<string>();
      }

      private int AV11Rows ;
      private int AV13Similarity ;
      private string AV9Page ;
      private string AV10Text ;
      private GxSimpleCollection<string> AV12Messages ;
      private SdtWebdriver AV8Webdriver ;
   }

}
