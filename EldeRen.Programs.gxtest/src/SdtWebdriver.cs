/*
 * Adapts a browser-automation Webdriver object to the GeneXus external-object contract.
 * SdtWebdriver keeps one wrapped instance in a protected field, and every public method forwards
 * its arguments to the same-named member of that instance, returning whatever it returns. The
 * instance is created lazily by the first method call or the first read of ExternalInstance.
 * Configuration calls, start, page actions, checks and end therefore all reach one object, unless
 * a caller swaps it through the ExternalInstance setter. The class checks no argument, catches no
 * exception and enforces no call order; it translates values only for decimal seconds, which
 * become double, and for the message list, which becomes a GeneXus collection.
 */
using System;
using GeneXus.Application;
using System.Collections;
using GeneXus.Resources;
using System.Xml.Serialization;
using GeneXus.Utils;
using EldeRen.Programs.gxtest;
namespace EldeRen.Programs.gxtest {
[System.Serializable]
 public class SdtWebdriver : GeneXus.Utils.GxUserType, GeneXus.Utils.IGxExternalObject {
   /// <summary>
   /// Leaves the inherited context unset and skips initialize. Forwarding still works because no
   /// method in this class reads context, and the wrapped object is created on first use either
   /// way.
   /// </summary>
   public SdtWebdriver()
       {
		}
		/// <summary>
		/// Stores the supplied context in the inherited context member, then runs initialize. Its
		/// body is empty here, so this constructor differs from the parameterless one only in the
		/// context it keeps.
		/// </summary>
		public SdtWebdriver( IGxContext context )
		{
			// The context member is declared in the base user type, not in this class; nothing
			// below reads it.
			this.context = context;
   			initialize();
		}

      /// <summary>
      /// Looks up value in a static table that is shared by every instance of this class. The table
      /// is created on the first call, but nothing in this class adds entries, so every lookup
      /// returns null from the Hashtable indexer. A null value argument makes that indexer throw
      /// ArgumentNullException.
      /// </summary>
      public override string JsonMap( string value )
      {
         // Because the field is static, the first JsonMap call from any instance creates the table
         // for all of them.
         if ( mapper == null )
         {
            mapper = new Hashtable();
         }
         // A missing key yields null, and the string cast passes null through without error.
         return (string)mapper[value] ;
      }

      /// <summary>
      /// Forwards a capability name and its value, in that order. If no wrapped object exists yet,
      /// one is created here, so capabilities can be added before any other call and are held by
      /// the same instance that later calls use.
      /// </summary>
      public void addcapability( string gxTp_capabilityName ,
                          string gxTp_capabilityValue )
      {
         // Every forwarding method opens with this check. When the field is null, as after
         // construction or after ExternalInstance was set to null, a new wrapped object is built
         // with its parameterless constructor and kept in the field.
         if ( GXtest_Webdriver_externalReference == null )
         {
            // The new instance replaces nothing, since the field was null; later calls on this
            // wrapper reuse it.
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         // Arguments reach the wrapped method exactly as received. Empty or null strings are not
         // filtered here.
         GXtest_Webdriver_externalReference.AddCapability(gxTp_capabilityName, gxTp_capabilityValue);
         // The bare return only ends the method; every void method in this class closes the same
         // way.
         return  ;
      }

      /// <summary>
      /// Forwards with no arguments. Any exception that the wrapped AlertAccept throws reaches the
      /// caller, because no method here catches anything.
      /// </summary>
      public void alertaccept( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.AlertAccept();
         return  ;
      }

      /// <summary>
      /// Forwards the user name and then the password. Neither value is stored in this wrapper;
      /// only the wrapped instance receives them.
      /// </summary>
      public void alertauth( string gxTp_userName ,
                      string gxTp_password )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.AlertAuth(gxTp_userName, gxTp_password);
         return  ;
      }

      /// <summary>
      /// Same lazy-creation step as alertaccept, but it calls AlertDismiss instead.
      /// </summary>
      public void alertdismiss( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.AlertDismiss();
         return  ;
      }

      /// <summary>
      /// Passes the text unchanged, including an empty string, since no argument is checked here.
      /// </summary>
      public void alertsendkeys( string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.AlertSendKeys(gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Returns the wrapped AppearText result as is. The local variable only holds the value
      /// between the call and the return.
      /// </summary>
      public bool appeartext( string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returnappeartext ;
         // No conversion is applied; the bool from the wrapped call is the method's result.
         returnappeartext = GXtest_Webdriver_externalReference.AppearText(gxTp_Text);
         return returnappeartext ;
      }

      /// <summary>
      /// Targets a control by name alone. The overload below adds an integer row, which is
      /// forwarded unchanged.
      /// </summary>
      public void click( string gxTp_ControlName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Click(gxTp_ControlName);
         return  ;
      }

      /// <summary>
      /// Row form: the row goes through as given, with no range check here. Whether a zero,
      /// negative or too-large row is accepted depends only on the wrapped Click.
      /// </summary>
      public void click( string gxTp_ControlName ,
                  int gxTp_Row )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         // The overload chosen on the wrapped object is the (string, int) Click, matching the
         // parameters of this overload.
         GXtest_Webdriver_externalReference.Click(gxTp_ControlName, gxTp_Row);
         return  ;
      }

      /// <summary>
      /// The locator family starts here. The ByCSS, ByID, ByLinkText, ByName and ByXPath methods
      /// each pass one locator string to the same-named wrapped method, so the accepted locator
      /// syntax is whatever that method accepts.
      /// </summary>
      public void clickbycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.ClickByCSS(gxTp_CSS);
         return  ;
      }

      /// <summary>
      /// Forwards the ID to ClickByID without trimming or otherwise altering the string.
      /// </summary>
      public void clickbyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.ClickByID(gxTp_ID);
         return  ;
      }

      /// <summary>
      /// Forwards the link text to ClickByLinkText. Any matching rule, such as whether the text
      /// must match fully, is decided by the wrapped method.
      /// </summary>
      public void clickbylinktext( string gxTp_LinkText )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.ClickByLinkText(gxTp_LinkText);
         return  ;
      }

      /// <summary>
      /// Forwards the name to ClickByName; like the other locator methods, it keeps no state of its
      /// own.
      /// </summary>
      public void clickbyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.ClickByName(gxTp_Name);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression to ClickByXPath unparsed. Syntax errors surface only from
      /// the wrapped call.
      /// </summary>
      public void clickbyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.ClickByXPath(gxTp_XPath);
         return  ;
      }

      /// <summary>
      /// Forwards a window identifier string. This wrapper keeps no record of open windows, so the
      /// identifier must come from the caller.
      /// </summary>
      public void closewindow( string gxTp_WindowID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.CloseWindow(gxTp_WindowID);
         return  ;
      }

      /// <summary>
      /// Returns the integer that the wrapped CompareImage yields for the two paths, with the
      /// original first and the new second. Neither path is checked for existence here, and
      /// swapping them changes which file the wrapped method receives as the original.
      /// </summary>
      public int compareimage( string gxTp_originalImagePath ,
                               string gxTp_newImagePath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         int returncompareimage ;
         // The integer passes through untouched, so its meaning and range are those of the wrapped
         // CompareImage.
         returncompareimage = GXtest_Webdriver_externalReference.CompareImage(gxTp_originalImagePath, gxTp_newImagePath);
         return returncompareimage ;
      }

      /// <summary>
      /// Double-click by control name; it mirrors click, with a row overload and five locator
      /// variants after it.
      /// </summary>
      public void doubleclick( string gxTp_ControlName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.DoubleClick(gxTp_ControlName);
         return  ;
      }

      /// <summary>
      /// Row form of doubleclick. The row is forwarded without validation, as in the other row
      /// overloads.
      /// </summary>
      public void doubleclick( string gxTp_ControlName ,
                        int gxTp_Row )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.DoubleClick(gxTp_ControlName, gxTp_Row);
         return  ;
      }

      /// <summary>
      /// Forwards the CSS selector to DoubleClickByCSS.
      /// </summary>
      public void doubleclickbycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.DoubleClickByCSS(gxTp_CSS);
         return  ;
      }

      /// <summary>
      /// Forwards the ID to DoubleClickByID.
      /// </summary>
      public void doubleclickbyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.DoubleClickByID(gxTp_ID);
         return  ;
      }

      /// <summary>
      /// Forwards the name to DoubleClickByName.
      /// </summary>
      public void doubleclickbyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.DoubleClickByName(gxTp_Name);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression to DoubleClickByXPath.
      /// </summary>
      public void doubleclickbyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.DoubleClickByXPath(gxTp_XPath);
         return  ;
      }

      /// <summary>
      /// Two-control form: the source control comes first and the target second. Reversing the
      /// arguments reverses the drag.
      /// </summary>
      public void draganddrop( string gxTp_SourceControl ,
                        string gxTp_TargetControl )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.DragAndDrop(gxTp_SourceControl, gxTp_TargetControl);
         return  ;
      }

      /// <summary>
      /// Row form. It takes the source control and its row, then the target control and its row, so
      /// each row sits directly after its control; the four values go to the wrapped DragAndDrop in
      /// that order.
      /// </summary>
      public void draganddrop( string gxTp_SourceControl ,
                        int gxTp_SourceRow ,
                        string gxTp_TargetControl ,
                        int gxTp_TargetRow )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.DragAndDrop(gxTp_SourceControl, gxTp_SourceRow, gxTp_TargetControl, gxTp_TargetRow);
         return  ;
      }

      /// <summary>
      /// Each EditContentBy method passes a locator, then the text to write. The text is forwarded
      /// even when empty.
      /// </summary>
      public void editcontentbycss( string gxTp_CSS ,
                             string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.EditContentByCSS(gxTp_CSS, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the ID and the text to EditContentByID.
      /// </summary>
      public void editcontentbyid( string gxTp_ID ,
                            string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.EditContentByID(gxTp_ID, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the link text, then the new content, to EditContentByLinkText. The first string
      /// is a locator, and the second is what gets written.
      /// </summary>
      public void editcontentbylinktext( string gxTp_LinkText ,
                                  string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.EditContentByLinkText(gxTp_LinkText, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the name and the text to EditContentByName.
      /// </summary>
      public void editcontentbyname( string gxTp_Name ,
                              string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.EditContentByName(gxTp_Name, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression and the text to EditContentByXPath.
      /// </summary>
      public void editcontentbyxpath( string gxTp_XPath ,
                               string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.EditContentByXPath(gxTp_XPath, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Calls End on the wrapped object but leaves the field set, so a later call on this wrapper
      /// reaches the same wrapped instance rather than a new one. If end is the very first call,
      /// the lazy check creates an instance only so that End can be called on it.
      /// </summary>
      public void end( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         // Exceptions from End propagate. Because the field is not reset, a retry calls End on the
         // same object.
         GXtest_Webdriver_externalReference.End();
         return  ;
      }

      /// <summary>
      /// Forwards the control name and the file name. setfileuploadbasepath, further below, sets a
      /// value on the same wrapped instance, but this class never combines the two strings itself.
      /// </summary>
      public void fileupload( string gxTp_ControlName ,
                       string gxTp_FileName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.FileUpload(gxTp_ControlName, gxTp_FileName);
         return  ;
      }

      /// <summary>
      /// Row form. The control name, row and file name are passed in that order, with the row
      /// unchecked.
      /// </summary>
      public void fileupload( string gxTp_ControlName ,
                       int gxTp_Row ,
                       string gxTp_FileName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.FileUpload(gxTp_ControlName, gxTp_Row, gxTp_FileName);
         return  ;
      }

      /// <summary>
      /// Forwards the CSS selector and the file name to FileUploadByCSS.
      /// </summary>
      public void fileuploadbycss( string gxTp_CSS ,
                            string gxTp_FileName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.FileUploadByCSS(gxTp_CSS, gxTp_FileName);
         return  ;
      }

      /// <summary>
      /// Forwards the ID and the file name to FileUploadByID.
      /// </summary>
      public void fileuploadbyid( string gxTp_ID ,
                           string gxTp_FileName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.FileUploadByID(gxTp_ID, gxTp_FileName);
         return  ;
      }

      /// <summary>
      /// Forwards the name and the file name to FileUploadByName.
      /// </summary>
      public void fileuploadbyname( string gxTp_Name ,
                             string gxTp_FileName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.FileUploadByName(gxTp_Name, gxTp_FileName);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression and the file name to FileUploadByXPath.
      /// </summary>
      public void fileuploadbyxpath( string gxTp_XPath ,
                              string gxTp_FileName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.FileUploadByXPath(gxTp_XPath, gxTp_FileName);
         return  ;
      }

      /// <summary>
      /// Returns the wrapped alert text unchanged. A null from the wrapped call comes back as null.
      /// </summary>
      public string getalerttext( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetalerttext ;
         returngetalerttext = GXtest_Webdriver_externalReference.GetAlertText();
         return returngetalerttext ;
      }

      /// <summary>
      /// The locator comes first and the attribute name second. The value is returned from
      /// GetAttributeByCSS without conversion, so a missing attribute yields whatever that method
      /// returns.
      /// </summary>
      public string getattributebycss( string gxTp_CSS ,
                                string gxTp_Attribute )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetattributebycss ;
         returngetattributebycss = GXtest_Webdriver_externalReference.GetAttributeByCSS(gxTp_CSS, gxTp_Attribute);
         return returngetattributebycss ;
      }

      /// <summary>
      /// Same shape as getattributebycss, but locates by ID.
      /// </summary>
      public string getattributebyid( string gxTp_ID ,
                               string gxTp_Attribute )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetattributebyid ;
         returngetattributebyid = GXtest_Webdriver_externalReference.GetAttributeByID(gxTp_ID, gxTp_Attribute);
         return returngetattributebyid ;
      }

      /// <summary>
      /// Same shape, but locates by link text.
      /// </summary>
      public string getattributebylinktext( string gxTp_LinkText ,
                                     string gxTp_Attribute )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetattributebylinktext ;
         returngetattributebylinktext = GXtest_Webdriver_externalReference.GetAttributeByLinkText(gxTp_LinkText, gxTp_Attribute);
         return returngetattributebylinktext ;
      }

      /// <summary>
      /// Same shape, but locates by name.
      /// </summary>
      public string getattributebyname( string gxTp_Name ,
                                 string gxTp_Attribute )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetattributebyname ;
         returngetattributebyname = GXtest_Webdriver_externalReference.GetAttributeByName(gxTp_Name, gxTp_Attribute);
         return returngetattributebyname ;
      }

      /// <summary>
      /// Same shape, but locates by XPath expression.
      /// </summary>
      public string getattributebyxpath( string gxTp_XPath ,
                                  string gxTp_Attribute )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetattributebyxpath ;
         returngetattributebyxpath = GXtest_Webdriver_externalReference.GetAttributeByXPath(gxTp_XPath, gxTp_Attribute);
         return returngetattributebyxpath ;
      }

      /// <summary>
      /// Reads the value back from the wrapped object. This class does not cache what setbaseurl
      /// stored, so the answer is whatever the wrapped instance holds at call time.
      /// </summary>
      public string getbaseurl( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetbaseurl ;
         returngetbaseurl = GXtest_Webdriver_externalReference.GetBaseURL();
         return returngetbaseurl ;
      }

      /// <summary>
      /// Like getbaseurl, it asks the wrapped instance rather than a local copy; if the instance
      /// was replaced through ExternalInstance, the new object answers.
      /// </summary>
      public string getbrowser( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetbrowser ;
         returngetbrowser = GXtest_Webdriver_externalReference.GetBrowser();
         return returngetbrowser ;
      }

      /// <summary>
      /// Converts the wrapped object's List of strings into a GeneXus collection. Each call builds
      /// a new GxSimpleCollection and sets its ExternalInstance to the result of
      /// CollectionUtils.ConvertToInternal for the List&lt;string&gt; type, so two calls return two
      /// distinct collection objects.
      /// </summary>
      public GxSimpleCollection<string> getmessages( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GxSimpleCollection<string> returngetmessages ;
         // This local has the exact type that the wrapped GetMessages returns, which is the type
         // named in the conversion call below.
         System.Collections.Generic.List<System.String> externalParm0 ;
         externalParm0 = GXtest_Webdriver_externalReference.GetMessages();
         returngetmessages = new GxSimpleCollection<string>();
         // The conversion is told the source type explicitly, and its result is cast to IList. If
         // that result were not an IList, the cast would throw InvalidCastException.
         returngetmessages.ExternalInstance = (IList) GeneXus.Utils.CollectionUtils.ConvertToInternal(typeof(System.Collections.Generic.List<System.String>), externalParm0) ;
         return returngetmessages ;
      }

      /// <summary>
      /// Returns the integer from GetRowsCount for the given table name with no adjustment, so an
      /// empty table or a missing one yields whatever count the wrapped method reports.
      /// </summary>
      public int getrowscount( string gxTp_TableName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         int returngetrowscount ;
         returngetrowscount = GXtest_Webdriver_externalReference.GetRowsCount(gxTp_TableName);
         return returngetrowscount ;
      }

      /// <summary>
      /// Returns the page source string from the wrapped GetSource, unaltered; no trimming or
      /// decoding happens here.
      /// </summary>
      public string getsource( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetsource ;
         returngetsource = GXtest_Webdriver_externalReference.GetSource();
         return returngetsource ;
      }

      /// <summary>
      /// Reads the text of a control by name. The overload below adds a row.
      /// </summary>
      public string gettext( string gxTp_ControlName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettext ;
         returngettext = GXtest_Webdriver_externalReference.GetText(gxTp_ControlName);
         return returngettext ;
      }

      /// <summary>
      /// Row form. The control name and row go to the (string, int) GetText, and the string comes
      /// back unchanged.
      /// </summary>
      public string gettext( string gxTp_ControlName ,
                      int gxTp_Row )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettext ;
         returngettext = GXtest_Webdriver_externalReference.GetText(gxTp_ControlName, gxTp_Row);
         return returngettext ;
      }

      /// <summary>
      /// Returns the text found through a CSS selector.
      /// </summary>
      public string gettextbycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettextbycss ;
         returngettextbycss = GXtest_Webdriver_externalReference.GetTextByCSS(gxTp_CSS);
         return returngettextbycss ;
      }

      /// <summary>
      /// Returns the text found through an ID.
      /// </summary>
      public string gettextbyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettextbyid ;
         returngettextbyid = GXtest_Webdriver_externalReference.GetTextByID(gxTp_ID);
         return returngettextbyid ;
      }

      /// <summary>
      /// Returns the text found through link text.
      /// </summary>
      public string gettextbylinktext( string gxTp_LinkText )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettextbylinktext ;
         returngettextbylinktext = GXtest_Webdriver_externalReference.GetTextByLinkText(gxTp_LinkText);
         return returngettextbylinktext ;
      }

      /// <summary>
      /// Returns the text found through a name.
      /// </summary>
      public string gettextbyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettextbyname ;
         returngettextbyname = GXtest_Webdriver_externalReference.GetTextByName(gxTp_Name);
         return returngettextbyname ;
      }

      /// <summary>
      /// Returns the text found through an XPath expression.
      /// </summary>
      public string gettextbyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettextbyxpath ;
         returngettextbyxpath = GXtest_Webdriver_externalReference.GetTextByXPath(gxTp_XPath);
         return returngettextbyxpath ;
      }

      /// <summary>
      /// Takes a file path rather than a page locator and returns the wrapped GetTextFromPDF string
      /// unchanged. Whether the path is relative to any base is decided by the wrapped method.
      /// </summary>
      public string gettextfrompdf( string gxTp_pdfPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettextfrompdf ;
         returngettextfrompdf = GXtest_Webdriver_externalReference.GetTextFromPDF(gxTp_pdfPath);
         return returngettextfrompdf ;
      }

      /// <summary>
      /// Returns the wrapped GetTitle result as is.
      /// </summary>
      public string gettitle( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngettitle ;
         returngettitle = GXtest_Webdriver_externalReference.GetTitle();
         return returngettitle ;
      }

      /// <summary>
      /// getvalue mirrors gettext: one overload by control name, one adding a row, then the locator
      /// variants. Each forwards to GetValue-named members instead of GetText.
      /// </summary>
      public string getvalue( string gxTp_ControlName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetvalue ;
         returngetvalue = GXtest_Webdriver_externalReference.GetValue(gxTp_ControlName);
         return returngetvalue ;
      }

      /// <summary>
      /// Row form of getvalue; the row is forwarded unchecked.
      /// </summary>
      public string getvalue( string gxTp_ControlName ,
                       int gxTp_Row )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetvalue ;
         returngetvalue = GXtest_Webdriver_externalReference.GetValue(gxTp_ControlName, gxTp_Row);
         return returngetvalue ;
      }

      /// <summary>
      /// Returns the value found through a CSS selector.
      /// </summary>
      public string getvaluebycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetvaluebycss ;
         returngetvaluebycss = GXtest_Webdriver_externalReference.GetValueByCSS(gxTp_CSS);
         return returngetvaluebycss ;
      }

      /// <summary>
      /// Returns the value found through an ID.
      /// </summary>
      public string getvaluebyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetvaluebyid ;
         returngetvaluebyid = GXtest_Webdriver_externalReference.GetValueByID(gxTp_ID);
         return returngetvaluebyid ;
      }

      /// <summary>
      /// Returns the value found through a name. No ByLinkText variant exists for getvalue, unlike
      /// gettext.
      /// </summary>
      public string getvaluebyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetvaluebyname ;
         returngetvaluebyname = GXtest_Webdriver_externalReference.GetValueByName(gxTp_Name);
         return returngetvaluebyname ;
      }

      /// <summary>
      /// Returns the value found through an XPath expression.
      /// </summary>
      public string getvaluebyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returngetvaluebyxpath ;
         returngetvaluebyxpath = GXtest_Webdriver_externalReference.GetValueByXPath(gxTp_XPath);
         return returngetvaluebyxpath ;
      }

      /// <summary>
      /// Forwards the URL string as given. setbaseurl stores a base on the same wrapped instance,
      /// and whether the two are combined is up to the wrapped Go, not this method.
      /// </summary>
      public void go( string gxTp_url )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Go(gxTp_url);
         return  ;
      }

      /// <summary>
      /// Calls GoBack with no arguments; this wrapper keeps no navigation history of its own.
      /// </summary>
      public void goback( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.GoBack();
         return  ;
      }

      /// <summary>
      /// Calls GoForward; like goback, it relies entirely on the wrapped instance's state.
      /// </summary>
      public void goforward( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.GoForward();
         return  ;
      }

      /// <summary>
      /// The four control-state checks, enabled, focused, present and visible, each come as a
      /// name-only overload and a row overload. Each returns the wrapped bool unchanged.
      /// </summary>
      public bool iscontrolenabled( string gxTp_ControlName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniscontrolenabled ;
         returniscontrolenabled = GXtest_Webdriver_externalReference.IsControlEnabled(gxTp_ControlName);
         return returniscontrolenabled ;
      }

      /// <summary>
      /// Row form of iscontrolenabled.
      /// </summary>
      public bool iscontrolenabled( string gxTp_ControlName ,
                             int gxTp_Row )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniscontrolenabled ;
         returniscontrolenabled = GXtest_Webdriver_externalReference.IsControlEnabled(gxTp_ControlName, gxTp_Row);
         return returniscontrolenabled ;
      }

      /// <summary>
      /// Returns whether the named control has focus, according to the wrapped IsControlFocused.
      /// </summary>
      public bool iscontrolfocused( string gxTp_ControlName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniscontrolfocused ;
         returniscontrolfocused = GXtest_Webdriver_externalReference.IsControlFocused(gxTp_ControlName);
         return returniscontrolfocused ;
      }

      /// <summary>
      /// Row form of iscontrolfocused.
      /// </summary>
      public bool iscontrolfocused( string gxTp_ControlName ,
                             int gxTp_Row )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniscontrolfocused ;
         returniscontrolfocused = GXtest_Webdriver_externalReference.IsControlFocused(gxTp_ControlName, gxTp_Row);
         return returniscontrolfocused ;
      }

      /// <summary>
      /// Returns the wrapped IsControlPresent answer. This method only forwards, so whether a
      /// missing control gives false or an exception depends on the wrapped call.
      /// </summary>
      public bool iscontrolpresent( string gxTp_ControlName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniscontrolpresent ;
         returniscontrolpresent = GXtest_Webdriver_externalReference.IsControlPresent(gxTp_ControlName);
         return returniscontrolpresent ;
      }

      /// <summary>
      /// Row form of iscontrolpresent.
      /// </summary>
      public bool iscontrolpresent( string gxTp_ControlName ,
                             int gxTp_Row )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniscontrolpresent ;
         returniscontrolpresent = GXtest_Webdriver_externalReference.IsControlPresent(gxTp_ControlName, gxTp_Row);
         return returniscontrolpresent ;
      }

      /// <summary>
      /// Returns the wrapped IsControlVisible answer for the named control.
      /// </summary>
      public bool iscontrolvisible( string gxTp_ControlName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniscontrolvisible ;
         returniscontrolvisible = GXtest_Webdriver_externalReference.IsControlVisible(gxTp_ControlName);
         return returniscontrolvisible ;
      }

      /// <summary>
      /// Row form of iscontrolvisible.
      /// </summary>
      public bool iscontrolvisible( string gxTp_ControlName ,
                             int gxTp_Row )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniscontrolvisible ;
         returniscontrolvisible = GXtest_Webdriver_externalReference.IsControlVisible(gxTp_ControlName, gxTp_Row);
         return returniscontrolvisible ;
      }

      /// <summary>
      /// The IsElement family starts here. It covers enabled, focused, present and visible, each by
      /// ID, name, CSS, XPath and link text, for twenty single-locator methods in total, and each
      /// returns the wrapped bool.
      /// </summary>
      public bool iselementenabledbyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementenabledbyid ;
         returniselementenabledbyid = GXtest_Webdriver_externalReference.IsElementEnabledByID(gxTp_ID);
         return returniselementenabledbyid ;
      }

      /// <summary>
      /// Enabled check by name.
      /// </summary>
      public bool iselementenabledbyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementenabledbyname ;
         returniselementenabledbyname = GXtest_Webdriver_externalReference.IsElementEnabledByName(gxTp_Name);
         return returniselementenabledbyname ;
      }

      /// <summary>
      /// Enabled check by CSS selector.
      /// </summary>
      public bool iselementenabledbycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementenabledbycss ;
         returniselementenabledbycss = GXtest_Webdriver_externalReference.IsElementEnabledByCSS(gxTp_CSS);
         return returniselementenabledbycss ;
      }

      /// <summary>
      /// Enabled check by XPath expression.
      /// </summary>
      public bool iselementenabledbyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementenabledbyxpath ;
         returniselementenabledbyxpath = GXtest_Webdriver_externalReference.IsElementEnabledByXPath(gxTp_XPath);
         return returniselementenabledbyxpath ;
      }

      /// <summary>
      /// Enabled check by link text.
      /// </summary>
      public bool iselementenabledbylinktext( string gxTp_LinkText )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementenabledbylinktext ;
         returniselementenabledbylinktext = GXtest_Webdriver_externalReference.IsElementEnabledByLinkText(gxTp_LinkText);
         return returniselementenabledbylinktext ;
      }

      /// <summary>
      /// Focus check by ID.
      /// </summary>
      public bool iselementfocusedbyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementfocusedbyid ;
         returniselementfocusedbyid = GXtest_Webdriver_externalReference.IsElementFocusedByID(gxTp_ID);
         return returniselementfocusedbyid ;
      }

      /// <summary>
      /// Focus check by name.
      /// </summary>
      public bool iselementfocusedbyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementfocusedbyname ;
         returniselementfocusedbyname = GXtest_Webdriver_externalReference.IsElementFocusedByName(gxTp_Name);
         return returniselementfocusedbyname ;
      }

      /// <summary>
      /// Focus check by CSS selector.
      /// </summary>
      public bool iselementfocusedbycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementfocusedbycss ;
         returniselementfocusedbycss = GXtest_Webdriver_externalReference.IsElementFocusedByCSS(gxTp_CSS);
         return returniselementfocusedbycss ;
      }

      /// <summary>
      /// Focus check by XPath expression.
      /// </summary>
      public bool iselementfocusedbyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementfocusedbyxpath ;
         returniselementfocusedbyxpath = GXtest_Webdriver_externalReference.IsElementFocusedByXPath(gxTp_XPath);
         return returniselementfocusedbyxpath ;
      }

      /// <summary>
      /// Focus check by link text.
      /// </summary>
      public bool iselementfocusedbylinktext( string gxTp_LinkText )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementfocusedbylinktext ;
         returniselementfocusedbylinktext = GXtest_Webdriver_externalReference.IsElementFocusedByLinkText(gxTp_LinkText);
         return returniselementfocusedbylinktext ;
      }

      /// <summary>
      /// Presence check by ID. This wrapper adds no fallback, so the answer for a missing element
      /// comes straight from the wrapped call.
      /// </summary>
      public bool iselementpresentbyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementpresentbyid ;
         returniselementpresentbyid = GXtest_Webdriver_externalReference.IsElementPresentByID(gxTp_ID);
         return returniselementpresentbyid ;
      }

      /// <summary>
      /// Presence check by name.
      /// </summary>
      public bool iselementpresentbyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementpresentbyname ;
         returniselementpresentbyname = GXtest_Webdriver_externalReference.IsElementPresentByName(gxTp_Name);
         return returniselementpresentbyname ;
      }

      /// <summary>
      /// Presence check by CSS selector.
      /// </summary>
      public bool iselementpresentbycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementpresentbycss ;
         returniselementpresentbycss = GXtest_Webdriver_externalReference.IsElementPresentByCSS(gxTp_CSS);
         return returniselementpresentbycss ;
      }

      /// <summary>
      /// Presence check by XPath expression.
      /// </summary>
      public bool iselementpresentbyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementpresentbyxpath ;
         returniselementpresentbyxpath = GXtest_Webdriver_externalReference.IsElementPresentByXPath(gxTp_XPath);
         return returniselementpresentbyxpath ;
      }

      /// <summary>
      /// Presence check by link text.
      /// </summary>
      public bool iselementpresentbylinktext( string gxTp_LinkText )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementpresentbylinktext ;
         returniselementpresentbylinktext = GXtest_Webdriver_externalReference.IsElementPresentByLinkText(gxTp_LinkText);
         return returniselementpresentbylinktext ;
      }

      /// <summary>
      /// Visibility check by ID.
      /// </summary>
      public bool iselementvisiblebyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementvisiblebyid ;
         returniselementvisiblebyid = GXtest_Webdriver_externalReference.IsElementVisibleByID(gxTp_ID);
         return returniselementvisiblebyid ;
      }

      /// <summary>
      /// Visibility check by name.
      /// </summary>
      public bool iselementvisiblebyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementvisiblebyname ;
         returniselementvisiblebyname = GXtest_Webdriver_externalReference.IsElementVisibleByName(gxTp_Name);
         return returniselementvisiblebyname ;
      }

      /// <summary>
      /// Visibility check by CSS selector.
      /// </summary>
      public bool iselementvisiblebycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementvisiblebycss ;
         returniselementvisiblebycss = GXtest_Webdriver_externalReference.IsElementVisibleByCSS(gxTp_CSS);
         return returniselementvisiblebycss ;
      }

      /// <summary>
      /// Visibility check by XPath expression.
      /// </summary>
      public bool iselementvisiblebyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementvisiblebyxpath ;
         returniselementvisiblebyxpath = GXtest_Webdriver_externalReference.IsElementVisibleByXPath(gxTp_XPath);
         return returniselementvisiblebyxpath ;
      }

      /// <summary>
      /// Visibility check by link text; this is the last member of the IsElement family.
      /// </summary>
      public bool iselementvisiblebylinktext( string gxTp_LinkText )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returniselementvisiblebylinktext ;
         returniselementvisiblebylinktext = GXtest_Webdriver_externalReference.IsElementVisibleByLinkText(gxTp_LinkText);
         return returniselementvisiblebylinktext ;
      }

      /// <summary>
      /// Forwards the control name and the item text and returns the wrapped bool. The comparison
      /// rule for the item is the wrapped IsItemInList's.
      /// </summary>
      public bool isiteminlist( string gxTp_ControlName ,
                         string gxTp_Item )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returnisiteminlist ;
         returnisiteminlist = GXtest_Webdriver_externalReference.IsItemInList(gxTp_ControlName, gxTp_Item);
         return returnisiteminlist ;
      }

      /// <summary>
      /// Row form. The row goes between the control name and the item, matching the order used by
      /// the other row overloads.
      /// </summary>
      public bool isiteminlist( string gxTp_ControlName ,
                         int gxTp_Row ,
                         string gxTp_Item )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         bool returnisiteminlist ;
         returnisiteminlist = GXtest_Webdriver_externalReference.IsItemInList(gxTp_ControlName, gxTp_Row, gxTp_Item);
         return returnisiteminlist ;
      }

      /// <summary>
      /// The KeysBy methods pass a locator and a text, like typebycss and the other TypeBy methods
      /// further below, but call the wrapped KeysBy members. This class does not merge the two
      /// paths.
      /// </summary>
      public void keysbycss( string gxTp_CSS ,
                      string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.KeysByCSS(gxTp_CSS, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the ID and the text to KeysByID.
      /// </summary>
      public void keysbyid( string gxTp_ID ,
                     string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.KeysByID(gxTp_ID, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the name and the text to KeysByName.
      /// </summary>
      public void keysbyname( string gxTp_Name ,
                       string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.KeysByName(gxTp_Name, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression and the text to KeysByXPath. No KeysByLinkText variant is
      /// exposed.
      /// </summary>
      public void keysbyxpath( string gxTp_XPath ,
                        string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.KeysByXPath(gxTp_XPath, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Calls Maximize with no size arguments. setwindowsize, further below, is the form that
      /// takes explicit dimensions.
      /// </summary>
      public void maximize( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Maximize();
         return  ;
      }

      /// <summary>
      /// The MouseMoveBy methods take a single locator each and forward it unchanged.
      /// </summary>
      public void mousemovebycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.MouseMoveByCSS(gxTp_CSS);
         return  ;
      }

      /// <summary>
      /// Forwards the ID to MouseMoveByID.
      /// </summary>
      public void mousemovebyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.MouseMoveByID(gxTp_ID);
         return  ;
      }

      /// <summary>
      /// Forwards the link text to MouseMoveByLinkText.
      /// </summary>
      public void mousemovebylinktext( string gxTp_LinkText )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.MouseMoveByLinkText(gxTp_LinkText);
         return  ;
      }

      /// <summary>
      /// Forwards the name to MouseMoveByName.
      /// </summary>
      public void mousemovebyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.MouseMoveByName(gxTp_Name);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression to MouseMoveByXPath.
      /// </summary>
      public void mousemovebyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.MouseMoveByXPath(gxTp_XPath);
         return  ;
      }

      /// <summary>
      /// Accepts seconds as decimal and forwards them as double. The cast cannot overflow, because
      /// double covers the whole decimal range, but it can round: 2.5m becomes exactly 2.5, while
      /// 0.1m becomes the nearest double to one tenth. Zero and negative values pass through
      /// unchecked.
      /// </summary>
      public void pausefor( decimal gxTp_Seconds )
      {
         // A separate double local is needed because the wrapped PauseFor receives a double, not
         // the caller's decimal.
         double externalParm1 ;
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         // The explicit cast is required in C#, since decimal has no implicit conversion to
         // double.
         externalParm1 = (double)(gxTp_Seconds);
         GXtest_Webdriver_externalReference.PauseFor(externalParm1);
         return  ;
      }

      /// <summary>
      /// Calls Refresh on the wrapped instance with no arguments.
      /// </summary>
      public void refresh( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Refresh();
         return  ;
      }

      /// <summary>
      /// Sends the script text unchanged and returns the wrapped result as a string. Any conversion
      /// of the script's result into text happens inside ScriptEval, not here.
      /// </summary>
      public string scripteval( string gxTp_Script )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         string returnscripteval ;
         returnscripteval = GXtest_Webdriver_externalReference.ScriptEval(gxTp_Script);
         return returnscripteval ;
      }

      /// <summary>
      /// Forwards the control name and the value to choose. The row overload below inserts a row
      /// between them.
      /// </summary>
      public void select( string gxTp_ControlName ,
                   string gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Select(gxTp_ControlName, gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Row form of select; the row is forwarded unchecked.
      /// </summary>
      public void select( string gxTp_ControlName ,
                   int gxTp_Row ,
                   string gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Select(gxTp_ControlName, gxTp_Row, gxTp_Value);
         return  ;
      }

      /// <summary>
      /// The SelectBy methods pass a locator plus a text argument. The base select passes a value
      /// argument, and both strings reach their wrapped methods unaltered.
      /// </summary>
      public void selectbycss( string gxTp_CSS ,
                        string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SelectByCSS(gxTp_CSS, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the ID and the text to SelectByID.
      /// </summary>
      public void selectbyid( string gxTp_ID ,
                       string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SelectByID(gxTp_ID, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the name and the text to SelectByName.
      /// </summary>
      public void selectbyname( string gxTp_Name ,
                         string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SelectByName(gxTp_Name, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression and the text to SelectByXPath.
      /// </summary>
      public void selectbyxpath( string gxTp_XPath ,
                          string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SelectByXPath(gxTp_XPath, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// sendkeys has three overloads: control and keys, control, row and keys, and keys alone.
      /// Overload resolution on the argument types picks the matching wrapped SendKeys.
      /// </summary>
      public void sendkeys( string gxTp_ControlName ,
                     string gxTp_Keys )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SendKeys(gxTp_ControlName, gxTp_Keys);
         return  ;
      }

      /// <summary>
      /// Row form. The row sits between the control name and the keys.
      /// </summary>
      public void sendkeys( string gxTp_ControlName ,
                     int gxTp_Row ,
                     string gxTp_Keys )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SendKeys(gxTp_ControlName, gxTp_Row, gxTp_Keys);
         return  ;
      }

      /// <summary>
      /// Keys-only form. No control is named, so which element receives the keys is decided by the
      /// wrapped SendKeys.
      /// </summary>
      public void sendkeys( string gxTp_Keys )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SendKeys(gxTp_Keys);
         return  ;
      }

      /// <summary>
      /// Passes a single argument string. Any splitting into separate arguments happens in the
      /// wrapped SetArguments.
      /// </summary>
      public void setarguments( string gxTp_Arguments )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetArguments(gxTp_Arguments);
         return  ;
      }

      /// <summary>
      /// The SetAttributeBy methods forward three strings, in this order: locator, attribute name
      /// and value. Swapping the last two would set a different attribute.
      /// </summary>
      public void setattributebycss( string gxTp_CSS ,
                              string gxTp_Attribute ,
                              string gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetAttributeByCSS(gxTp_CSS, gxTp_Attribute, gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Forwards the ID, the attribute name and the value to SetAttributeByID.
      /// </summary>
      public void setattributebyid( string gxTp_ID ,
                             string gxTp_Attribute ,
                             string gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetAttributeByID(gxTp_ID, gxTp_Attribute, gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Forwards the link text, the attribute name and the value to SetAttributeByLinkText.
      /// </summary>
      public void setattributebylinktext( string gxTp_LinkText ,
                                   string gxTp_Attribute ,
                                   string gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetAttributeByLinkText(gxTp_LinkText, gxTp_Attribute, gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Forwards the name, the attribute name and the value to SetAttributeByName.
      /// </summary>
      public void setattributebyname( string gxTp_Name ,
                               string gxTp_Attribute ,
                               string gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetAttributeByName(gxTp_Name, gxTp_Attribute, gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression, the attribute name and the value to SetAttributeByXPath.
      /// </summary>
      public void setattributebyxpath( string gxTp_XPath ,
                                string gxTp_Attribute ,
                                string gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetAttributeByXPath(gxTp_XPath, gxTp_Attribute, gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Stores the URL on the wrapped instance, and getbaseurl reads it back from there. Replacing
      /// the instance through ExternalInstance discards the value along with the old object.
      /// </summary>
      public void setbaseurl( string gxTp_url )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetBaseURL(gxTp_url);
         return  ;
      }

      /// <summary>
      /// Passes the browser choice as a plain string. Since the field keeps one instance, a choice
      /// made before start is held by the same object that start later runs on.
      /// </summary>
      public void setbrowser( string gxTp_browser )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetBrowser(gxTp_browser);
         return  ;
      }

      /// <summary>
      /// Same decimal-to-double step as pausefor: 30m becomes 30.0, and fractional seconds keep the
      /// nearest double value.
      /// </summary>
      public void setexplicitwaittimeout( decimal gxTp_seconds )
      {
         double externalParm2 ;
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         externalParm2 = (double)(gxTp_seconds);
         GXtest_Webdriver_externalReference.SetExplicitWaitTimeout(externalParm2);
         return  ;
      }

      /// <summary>
      /// Forwards its single string to SetFileUploadBasePath even though the parameter is named
      /// gxTp_FileName; the name has no effect on the call.
      /// </summary>
      public void setfileuploadbasepath( string gxTp_FileName )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetFileUploadBasePath(gxTp_FileName);
         return  ;
      }

      /// <summary>
      /// Sets a full-page flag on the wrapped instance. The three-argument takescreenshot also
      /// passes a flag, per call, and this class does not reconcile the two.
      /// </summary>
      public void setfullpagescreenshot( bool gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetFullPageScreenshot(gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Forwards the mode string unvalidated; the accepted values are defined by the wrapped
      /// SetHtmlMode.
      /// </summary>
      public void sethtmlmode( string gxTp_Mode )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetHtmlMode(gxTp_Mode);
         return  ;
      }

      /// <summary>
      /// Decimal seconds become double before forwarding, as in setexplicitwaittimeout; 0m stays
      /// 0.0.
      /// </summary>
      public void setimplicitwaittimeout( decimal gxTp_seconds )
      {
         double externalParm3 ;
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         externalParm3 = (double)(gxTp_seconds);
         GXtest_Webdriver_externalReference.SetImplicitWaitTimeout(externalParm3);
         return  ;
      }

      /// <summary>
      /// Forwards the level as a string; no list of allowed levels exists in this class.
      /// </summary>
      public void setloglevel( string gxTp_LogLevel )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetLogLevel(gxTp_LogLevel);
         return  ;
      }

      /// <summary>
      /// Third timeout setter with the same decimal-to-double conversion; for example 60.5m becomes
      /// 60.5.
      /// </summary>
      public void setpageloadtimeout( decimal gxTp_seconds )
      {
         double externalParm4 ;
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         externalParm4 = (double)(gxTp_seconds);
         GXtest_Webdriver_externalReference.SetPageLoadTimeout(externalParm4);
         return  ;
      }

      /// <summary>
      /// Passes a URL string to SetRemoteWebDriver on the kept instance. start, called later on the
      /// same wrapper, runs on that same object.
      /// </summary>
      public void setremotewebdriver( string gxTp_url )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetRemoteWebDriver(gxTp_url);
         return  ;
      }

      /// <summary>
      /// Forwards the screenshot mode string unchanged.
      /// </summary>
      public void setscreenshotmode( string gxTp_Mode )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetScreenshotMode(gxTp_Mode);
         return  ;
      }

      /// <summary>
      /// Sets a flag on the wrapped instance. The one-argument verify passes no stop flag of its
      /// own, while the two- and three-argument forms pass one explicitly with each call.
      /// </summary>
      public void setverifystopsexecution( bool gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetVerifyStopsExecution(gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Width comes first, then height, both as ints without range checks; zero or negative sizes
      /// reach the wrapped SetWindowSize as they are.
      /// </summary>
      public void setwindowsize( int gxTp_Width ,
                          int gxTp_Height )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetWindowSize(gxTp_Width, gxTp_Height);
         return  ;
      }

      /// <summary>
      /// The parameter is named gxTp_url but is forwarded as the reporter file path string,
      /// unchanged.
      /// </summary>
      public void setxmlreporterfilepath( string gxTp_url )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SetXmlReporterFilePath(gxTp_url);
         return  ;
      }

      /// <summary>
      /// Like end, it calls into the wrapped object without clearing the field, so the same
      /// instance stays attached to this wrapper afterwards.
      /// </summary>
      public void silentend( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SilentEnd();
         return  ;
      }

      /// <summary>
      /// Calls Start on the kept instance. Any configuration sent earlier through this wrapper's
      /// set methods went to this same object.
      /// </summary>
      public void start( )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Start();
         return  ;
      }

      /// <summary>
      /// The SubmitBy methods take one locator each and forward it unchanged.
      /// </summary>
      public void submitbycss( string gxTp_CSS )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SubmitByCSS(gxTp_CSS);
         return  ;
      }

      /// <summary>
      /// Forwards the ID to SubmitByID.
      /// </summary>
      public void submitbyid( string gxTp_ID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SubmitByID(gxTp_ID);
         return  ;
      }

      /// <summary>
      /// Forwards the link text to SubmitByLinkText.
      /// </summary>
      public void submitbylinktext( string gxTp_LinkText )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SubmitByLinkText(gxTp_LinkText);
         return  ;
      }

      /// <summary>
      /// Forwards the name to SubmitByName.
      /// </summary>
      public void submitbyname( string gxTp_Name )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SubmitByName(gxTp_Name);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression to SubmitByXPath.
      /// </summary>
      public void submitbyxpath( string gxTp_XPath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SubmitByXPath(gxTp_XPath);
         return  ;
      }

      /// <summary>
      /// Forwards the frame identifier string. This class does not track which frame is current.
      /// </summary>
      public void switchframe( string gxTp_FrameID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SwitchFrame(gxTp_FrameID);
         return  ;
      }

      /// <summary>
      /// Forwards the window identifier. closewindow takes the same kind of string.
      /// </summary>
      public void switchwindow( string gxTp_WindowID )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.SwitchWindow(gxTp_WindowID);
         return  ;
      }

      /// <summary>
      /// The image format is a plain int forwarded unchanged; this class defines no named values
      /// for it.
      /// </summary>
      public void takescreenshot( string gxTp_filePath ,
                           int gxTp_imageFormat )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshot(gxTp_filePath, gxTp_imageFormat);
         return  ;
      }

      /// <summary>
      /// Adds a per-call full-page flag and calls the three-argument wrapped TakeScreenshot.
      /// </summary>
      public void takescreenshot( string gxTp_filePath ,
                           int gxTp_imageFormat ,
                           bool gxTp_fullPage )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshot(gxTp_filePath, gxTp_imageFormat, gxTp_fullPage);
         return  ;
      }

      /// <summary>
      /// Forwards the control name, then the output path.
      /// </summary>
      public void takescreenshotbycontrolname( string gxTp_controlName ,
                                        string gxTp_imagePath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshotByControlName(gxTp_controlName, gxTp_imagePath);
         return  ;
      }

      /// <summary>
      /// Row form. The row goes between the control name and the image path.
      /// </summary>
      public void takescreenshotbycontrolname( string gxTp_controlName ,
                                        int gxTp_row ,
                                        string gxTp_imagePath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshotByControlName(gxTp_controlName, gxTp_row, gxTp_imagePath);
         return  ;
      }

      /// <summary>
      /// Forwards the CSS selector and the image path to TakeScreenshotByCSS.
      /// </summary>
      public void takescreenshotbycss( string gxTp_css ,
                                string gxTp_imagePath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshotByCSS(gxTp_css, gxTp_imagePath);
         return  ;
      }

      /// <summary>
      /// Calls the wrapped TakeScreenshotById; note the wrapped member is spelled with Id here,
      /// unlike the ByID spelling elsewhere.
      /// </summary>
      public void takescreenshotbyid( string gxTp_id ,
                               string gxTp_imagePath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshotById(gxTp_id, gxTp_imagePath);
         return  ;
      }

      /// <summary>
      /// Forwards the link text and the image path to TakeScreenshotByLinkText.
      /// </summary>
      public void takescreenshotbylinktext( string gxTp_linkText ,
                                     string gxTp_imagePath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshotByLinkText(gxTp_linkText, gxTp_imagePath);
         return  ;
      }

      /// <summary>
      /// Forwards the name and the image path to TakeScreenshotByName.
      /// </summary>
      public void takescreenshotbyname( string gxTp_name ,
                                 string gxTp_imagePath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshotByName(gxTp_name, gxTp_imagePath);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression and the image path to TakeScreenshotByXPath.
      /// </summary>
      public void takescreenshotbyxpath( string gxTp_xpath ,
                                  string gxTp_imagePath )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TakeScreenshotByXPath(gxTp_xpath, gxTp_imagePath);
         return  ;
      }

      /// <summary>
      /// Forwards the control name and the text to Type. The row overload and the TypeBy locator
      /// variants follow.
      /// </summary>
      public void type( string gxTp_ControlName ,
                 string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Type(gxTp_ControlName, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Row form of type; the row sits between the control name and the text.
      /// </summary>
      public void type( string gxTp_ControlName ,
                 int gxTp_Row ,
                 string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Type(gxTp_ControlName, gxTp_Row, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the CSS selector and the text to TypeByCSS.
      /// </summary>
      public void typebycss( string gxTp_CSS ,
                      string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TypeByCSS(gxTp_CSS, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the ID and the text to TypeByID.
      /// </summary>
      public void typebyid( string gxTp_ID ,
                     string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TypeByID(gxTp_ID, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the name and the text to TypeByName.
      /// </summary>
      public void typebyname( string gxTp_Name ,
                       string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TypeByName(gxTp_Name, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression and the text to TypeByXPath.
      /// </summary>
      public void typebyxpath( string gxTp_XPath ,
                        string gxTp_Text )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.TypeByXPath(gxTp_XPath, gxTp_Text);
         return  ;
      }

      /// <summary>
      /// One-argument form forwards only the condition. What happens when it is false, and whether
      /// execution stops, is decided by the wrapped Verify.
      /// </summary>
      public void verify( bool gxTp_Value )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Verify(gxTp_Value);
         return  ;
      }

      /// <summary>
      /// Adds an explicit stop flag for this single check.
      /// </summary>
      public void verify( bool gxTp_Value ,
                   bool gxTp_StopExecution )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Verify(gxTp_Value, gxTp_StopExecution);
         return  ;
      }

      /// <summary>
      /// Adds a message string after the stop flag; all three values are forwarded in order.
      /// </summary>
      public void verify( bool gxTp_Value ,
                   bool gxTp_StopExecution ,
                   string gxTp_Message )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.Verify(gxTp_Value, gxTp_StopExecution, gxTp_Message);
         return  ;
      }

      /// <summary>
      /// The WaitBy methods pass a locator and a visibility flag. No timeout is passed by these
      /// methods.
      /// </summary>
      public void waitbycss( string gxTp_CSS ,
                      bool gxTp_Visible )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.WaitByCSS(gxTp_CSS, gxTp_Visible);
         return  ;
      }

      /// <summary>
      /// Forwards the ID and the flag to WaitByID.
      /// </summary>
      public void waitbyid( string gxTp_ID ,
                     bool gxTp_Visible )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.WaitByID(gxTp_ID, gxTp_Visible);
         return  ;
      }

      /// <summary>
      /// Forwards the link text and the flag to WaitByLinkText.
      /// </summary>
      public void waitbylinktext( string gxTp_LinkText ,
                           bool gxTp_Visible )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.WaitByLinkText(gxTp_LinkText, gxTp_Visible);
         return  ;
      }

      /// <summary>
      /// Forwards the name and the flag to WaitByName.
      /// </summary>
      public void waitbyname( string gxTp_Name ,
                       bool gxTp_Visible )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.WaitByName(gxTp_Name, gxTp_Visible);
         return  ;
      }

      /// <summary>
      /// Forwards the XPath expression and the flag to WaitByXPath.
      /// </summary>
      public void waitbyxpath( string gxTp_XPath ,
                        bool gxTp_Visible )
      {
         if ( GXtest_Webdriver_externalReference == null )
         {
            GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
         }
         GXtest_Webdriver_externalReference.WaitByXPath(gxTp_XPath, gxTp_Visible);
         return  ;
      }

      /// <summary>
      /// Exposes the wrapped object typed as Object, as the external-object interface requires.
      /// </summary>
      public Object ExternalInstance
      {
         // Reading runs the same lazy check as the methods, so the getter never returns null.
         get {
            if ( GXtest_Webdriver_externalReference == null )
            {
               GXtest_Webdriver_externalReference = new Evvidex.GXtest.Webdriver.Webdriver();
            }
            return GXtest_Webdriver_externalReference ;
         }

         // Replaces the wrapped object. The cast throws InvalidCastException for any other type,
         // and null is accepted, making the next call create a new instance. The previous instance
         // is dropped without End or SilentEnd being called on it.
         set {
            GXtest_Webdriver_externalReference = (Evvidex.GXtest.Webdriver.Webdriver)(value);
         }

      }

      /// <summary>
      /// The context constructor calls this method; its body does nothing.
      /// </summary>
      public void initialize( )
      {
      }

      /// <summary>
      /// The single wrapped instance that every method here shares. It stays null until first use,
      /// or after being set to null. Being protected, it lets subclasses read or replace it without
      /// going through the ExternalInstance cast.
      /// </summary>
      protected Evvidex.GXtest.Webdriver.Webdriver GXtest_Webdriver_externalReference=null ;
      /// <summary>
      /// Static, so one table serves all instances. Only JsonMap touches it, creating it on first
      /// need.
      /// </summary>
      private static Hashtable mapper;
   }

}
