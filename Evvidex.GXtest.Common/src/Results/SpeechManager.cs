using System;

namespace Evvidex.GXtest.Common.Results
{
    static class SpeechManager
    {
        internal static string GetSpeechForCommand(string method)
        {
            string methodName = method;
            if (method.Contains("("))
            {
                methodName = method.Split('(')[0];
            }

            string temp = method.Remove(0, methodName.Length);
            string[] parameters = temp.Length == 0 ? new string[] { "" } : temp.Remove(temp.Length - 1).Remove(0, 1).Split(',');
            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = parameters[i].TrimStart();
            }

            switch (methodName.ToLower())
            {
                case "takescreenshot":
                    return String.Format(Messages.TakeScreenshot, parameters[0]);

                case "gettitle":
                    return Messages.GetTitle;

                case "gettextbyid":
                    return String.Format(Messages.GetTextByID, parameters[0]);
                case "gettextbyname":
                    return String.Format(Messages.GetTextByName, parameters[0]);
                case "gettextbycss":
                    return String.Format(Messages.GetTextByCSS, parameters[0]);
                case "gettextbyxpath":
                    return String.Format(Messages.GetTextByXPath, parameters[0]);
                case "gettextbylinktext":
                    return String.Format(Messages.GetTextByLinkText, parameters[0]);

                case "getvaluebyid":
                    return String.Format(Messages.GetValueByID, parameters[0]);
                case "getvaluebyname":
                    return String.Format(Messages.GetValueByName, parameters[0]);
                case "getvaluebycss":
                    return String.Format(Messages.GetValueByCSS, parameters[0]);
                case "getvaluebyxpath":
                    return String.Format(Messages.GetValueByXPath, parameters[0]);

                case "getattributebyid":
                    return String.Format(Messages.GetAttributeByID, parameters[0], parameters[1]);
                case "getattributebyname":
                    return String.Format(Messages.GetAttributeByName, parameters[0], parameters[1]);
                case "getattributebycss":
                    return String.Format(Messages.GetAttributeByCSS, parameters[0], parameters[1]);
                case "getattributebyxpath":
                    return String.Format(Messages.GetAttributeByXPath, parameters[0], parameters[1]);
                case "getattributebylinktext":
                    return String.Format(Messages.GetAttributeByLinkText, parameters[0], parameters[1]);

                case "getsource":
                    return Messages.GetSource;

                case "getlogtypesasjson":
                    return Messages.GetLogTypesAsJSON;

                case "setattributebyid":
                    return String.Format(Messages.SetAttributeByID, parameters[0], parameters[1], parameters[2]);
                case "setattributebyname":
                    return String.Format(Messages.SetAttributeByName, parameters[0], parameters[1], parameters[2]);
                case "setattributebycss":
                    return String.Format(Messages.SetAttributeByCSS, parameters[0], parameters[1], parameters[2]);
                case "setattributebyxpath":
                    return String.Format(Messages.SetAttributeByXPath, parameters[0], parameters[1], parameters[2]);
                case "setattributebylinktext":
                    return String.Format(Messages.SetAttributeByLinkText, parameters[0], parameters[1], parameters[2]);

                case "getalerttext":
                    return Messages.GetAlertText;

                case "alertaccept":
                    return Messages.AlertAccept;
                case "alertdismiss":
                    return Messages.AlertDismiss;
                case "alertsendkeys":
                    return String.Format(Messages.AlertSendKeys, parameters[0]);
                case "alertauth":
                    return String.Format(Messages.AlertAuth, parameters[0], parameters[1]);

                case "waitbyid":
                    return String.Format(Messages.WaitByID, parameters[0], parameters[1] == "true" ? Messages.Visible : Messages.Invisible);
                case "waitbyname":
                    return String.Format(Messages.WaitByName, parameters[0], parameters[1] == "true" ? Messages.Visible : Messages.Invisible);
                case "waitbycss":
                    return String.Format(Messages.WaitByCSS, parameters[0], parameters[1] == "true" ? Messages.Visible : Messages.Invisible);
                case "waitbyxpath":
                    return String.Format(Messages.WaitByXPath, parameters[0], parameters[1] == "true" ? Messages.Visible : Messages.Invisible);
                case "waitbylinktext":
                    return String.Format(Messages.WaitByLinkText, parameters[0], parameters[1] == "true" ? Messages.Visible : Messages.Invisible);

                case "scripteval":
                    return String.Format(Messages.ScriptEval, parameters[0]);

                case "go":
                    return String.Format(Messages.Go, parameters[0]);
                case "goback":
                    return Messages.GoBack;
                case "goforward":
                    return Messages.GoForward;
                case "refresh":
                    return Messages.Refresh;

                case "keysbyid":
                    return String.Format(Messages.KeysByID, parameters[0], parameters[1]);
                case "keysbyname":
                    return String.Format(Messages.KeysByName, parameters[0], parameters[1]);
                case "keysbycss":
                    return String.Format(Messages.KeysByCSS, parameters[0], parameters[1]);
                case "keysbyxpath":
                    return String.Format(Messages.KeysByXPath, parameters[0], parameters[1]);

                case "typebyid":
                    return String.Format(Messages.TypeByID, parameters[0], parameters[1]);
                case "typebyname":
                    return String.Format(Messages.TypeByName, parameters[0], parameters[1]);
                case "typebycss":
                    return String.Format(Messages.TypeByCSS, parameters[0], parameters[1]);
                case "typebyxpath":
                    return String.Format(Messages.TypeByXPath, parameters[0], parameters[1]);

                case "clickbyid":
                    return String.Format(Messages.ClickByID, parameters[0]);
                case "clickbyname":
                    return String.Format(Messages.ClickByName, parameters[0]);
                case "clickbycss":
                    return String.Format(Messages.ClickByCSS, parameters[0]);
                case "clickbyxpath":
                    return String.Format(Messages.ClickByXPath, parameters[0]);
                case "clickbylinktext":
                    return String.Format(Messages.ClickByLinkText, parameters[0]);

                case "doubleclickbyid":
                    return String.Format(Messages.DoubleClickByID, parameters[0]);
                case "doubleclickbyname":
                    return String.Format(Messages.DoubleClickByName, parameters[0]);
                case "doubleclickbycss":
                    return String.Format(Messages.DoubleClickByCSS, parameters[0]);
                case "doubleclickbyxpath":
                    return String.Format(Messages.DoubleClickByXPath, parameters[0]);

                case "mousemovebyid":
                    return String.Format(Messages.MouseMoveByID, parameters[0]);
                case "mousemovebyname":
                    return String.Format(Messages.MouseMoveByName, parameters[0]);
                case "mousemovebycss":
                    return String.Format(Messages.MouseMoveByCSS, parameters[0]);
                case "mousemovebyxpath":
                    return String.Format(Messages.MouseMoveByXPath, parameters[0]);
                case "mousemovebylinktext":
                    return String.Format(Messages.MouseMoveByLinkText, parameters[0]);

                case "selectbyid":
                    return String.Format(Messages.SelectByID, parameters[0], parameters[1]);
                case "selectbyname":
                    return String.Format(Messages.SelectByName, parameters[0], parameters[1]);
                case "selectbycss":
                    return String.Format(Messages.SelectByCSS, parameters[0], parameters[1]);
                case "selectbyxpath":
                    return String.Format(Messages.SelectByXPath, parameters[0], parameters[1]);

                case "submitbyid":
                    return String.Format(Messages.SubmitByID, parameters[0]);
                case "submitbyname":
                    return String.Format(Messages.SubmitByName, parameters[0]);
                case "submitbycss":
                    return String.Format(Messages.SubmitByCSS, parameters[0]);
                case "submitbyxpath":
                    return String.Format(Messages.SubmitByXPath, parameters[0]);
                case "submitbylinktext":
                    return String.Format(Messages.SubmitByLinkText, parameters[0]);

                case "editcontentbyid":
                    return String.Format(Messages.EditContentByID, parameters[0], parameters[1]);
                case "editcontentbyname":
                    return String.Format(Messages.EditContentByName, parameters[0], parameters[1]);
                case "editcontentbycss":
                    return String.Format(Messages.EditContentByCSS, parameters[0], parameters[1]);
                case "editcontentbyxpath":
                    return String.Format(Messages.EditContentByXPath, parameters[0], parameters[1]);
                case "editcontentbylinktext":
                    return String.Format(Messages.EditContentByLinkText, parameters[0], parameters[1]);

                case "pausefor":
                    return String.Format(Messages.PauseFor, parameters[0]);
                case "switchwindow":
                    return String.Format(Messages.SwitchWindow, parameters[0]);
                case "closewindow":
                    return String.Format(Messages.CloseWindow, parameters[0]);
                case "switchframe":
                    return String.Format(Messages.SwitchFrame, parameters[0]);

                case "verifyelementpresentbyid":
                    return String.Format(Messages.VerifyElementPresentByID, parameters[0]);
                case "verifyelementpresentbyname":
                    return String.Format(Messages.VerifyElementPresentByName, parameters[0]);
                case "verifyelementpresentbycss":
                    return String.Format(Messages.VerifyElementPresentByCSS, parameters[0]);
                case "verifyelementpresentbyxpath":
                    return String.Format(Messages.VerifyElementPresentByXPath, parameters[0]);
                case "verifyelementpresentbylinktext":
                    return String.Format(Messages.VerifyElementPresentByLinkText, parameters[0]);

                case "verifyelementnotpresentbyid":
                    return String.Format(Messages.VerifyElementNotPresentByID, parameters[0]);
                case "verifyelementnotpresentbyname":
                    return String.Format(Messages.VerifyElementNotPresentByName, parameters[0]);
                case "verifyelementnotpresentbycss":
                    return String.Format(Messages.VerifyElementNotPresentByCSS, parameters[0]);
                case "verifyelementnotpresentbyxpath":
                    return String.Format(Messages.VerifyElementNotPresentByXPath, parameters[0]);
                case "verifyelementnotpresentbylinktext":
                    return String.Format(Messages.VerifyElementNotPresentByLinkText, parameters[0]);

                case "verifyelementvisiblebyid":
                    return String.Format(Messages.VerifyElementVisibleByID, parameters[0]);
                case "verifyelementvisiblebyname":
                    return String.Format(Messages.VerifyElementVisibleByName, parameters[0]);
                case "verifyelementvisiblebycss":
                    return String.Format(Messages.VerifyElementVisibleByCSS, parameters[0]);
                case "verifyelementvisiblebyxpath":
                    return String.Format(Messages.VerifyElementVisibleByXPath, parameters[0]);
                case "verifyelementvisiblebylinktext":
                    return String.Format(Messages.VerifyElementVisibleByLinkText, parameters[0]);

                case "verifyelementnotvisiblebyid":
                    return String.Format(Messages.VerifyElementNotVisibleByID, parameters[0]);
                case "verifyelementnotvisiblebyname":
                    return String.Format(Messages.VerifyElementNotVisibleByName, parameters[0]);
                case "verifyelementnotvisiblebycss":
                    return String.Format(Messages.VerifyElementNotVisibleByCSS, parameters[0]);
                case "verifyelementnotvisiblebyxpath":
                    return String.Format(Messages.VerifyElementNotVisibleByXPath, parameters[0]);
                case "verifyelementnotvisiblebylinktext":
                    return String.Format(Messages.VerifyElementNotVisibleByLinkText, parameters[0]);

                case "verifyelementenabledbyid":
                    return String.Format(Messages.VerifyElementEnabledByID, parameters[0]);
                case "verifyelementenabledbyname":
                    return String.Format(Messages.VerifyElementEnabledByName, parameters[0]);
                case "verifyelementenabledbycss":
                    return String.Format(Messages.VerifyElementEnabledByCSS, parameters[0]);
                case "verifyelementenabledbyxpath":
                    return String.Format(Messages.VerifyElementEnabledByXPath, parameters[0]);
                case "verifyelementenabledbylinktext":
                    return String.Format(Messages.VerifyElementEnabledByLinkText, parameters[0]);

                case "verifyelementdisabledbyid":
                    return String.Format(Messages.VerifyElementDisabledByID, parameters[0]);
                case "verifyelementdisabledbyname":
                    return String.Format(Messages.VerifyElementDisabledByName, parameters[0]);
                case "verifyelementdisabledbycss":
                    return String.Format(Messages.VerifyElementDisabledByCSS, parameters[0]);
                case "verifyelementdisabledbyxpath":
                    return String.Format(Messages.VerifyElementDisabledByXPath, parameters[0]);
                case "verifyelementdisabledbylinktext":
                    return String.Format(Messages.VerifyElementDisabledByLinkText, parameters[0]);

                case "appeartext":
                    return String.Format(Messages.AppearText, parameters[0]);

                case "verifyelementtextbyid":
                    return String.Format(Messages.VerifyElementTextByID, parameters[0], parameters[1]);
                case "verifyelementtextbyname":
                    return String.Format(Messages.VerifyElementTextByName, parameters[0], parameters[1]);
                case "verifyelementtextbycss":
                    return String.Format(Messages.VerifyElementTextByCSS, parameters[0], parameters[1]);
                case "verifyelementtextbyxpath":
                    return String.Format(Messages.VerifyElementTextByXPath, parameters[0], parameters[1]);

                case "verifyelementfocusedbyid":
                    return String.Format(Messages.VerifyElementFocusedByID, parameters[0]);
                case "verifyelementfocusedbyname":
                    return String.Format(Messages.VerifyElementFocusedByName, parameters[0]);
                case "verifyelementfocusedbycss":
                    return String.Format(Messages.VerifyElementFocusedByCSS, parameters[0]);
                case "verifyelementfocusedbyxpath":
                    return String.Format(Messages.VerifyElementFocusedByXPath, parameters[0]);
                case "verifyelementfocusedbylinktext":
                    return String.Format(Messages.VerifyElementFocusedByLinkText, parameters[0]);

                case "verifyelementnotfocusedbyid":
                    return String.Format(Messages.VerifyElementNotFocusedByID, parameters[0]);
                case "verifyelementnotfocusedbyname":
                    return String.Format(Messages.VerifyElementNotFocusedByName, parameters[0]);
                case "verifyelementnotfocusedbycss":
                    return String.Format(Messages.VerifyElementNotFocusedByCSS, parameters[0]);
                case "verifyelementnotfocusedbyxpath":
                    return String.Format(Messages.VerifyElementNotFocusedByXPath, parameters[0]);
                case "verifyelementnotfocusedbylinktext":
                    return String.Format(Messages.VerifyElementNotFocusedByLinkText, parameters[0]);

                case "iselementpresentbyid":
                    return String.Format(Messages.IsElementPresentById, parameters[0]);
                case "iselementpresentbyname":
                    return String.Format(Messages.IsElementPresentByName, parameters[0]);
                case "iselementpresentbycss":
                    return String.Format(Messages.IsElementPresentByCSS, parameters[0]);
                case "iselementpresentbyxpath":
                    return String.Format(Messages.IsElementPresentByXPath, parameters[0]);
                case "iselementpresentbylinktext":
                    return String.Format(Messages.IsElementPresentByLinkText, parameters[0]);

                case "iselementenabledbyid":
                    return String.Format(Messages.IsElementEnabledById, parameters[0]);
                case "iselementenabledbyname":
                    return String.Format(Messages.IsElementEnabledByName, parameters[0]);
                case "iselementenabledbycss":
                    return String.Format(Messages.IsElementEnabledByCSS, parameters[0]);
                case "iselementenabledbyxpath":
                    return String.Format(Messages.IsElementEnabledByXPath, parameters[0]);
                case "iselementenabledbylinktext":
                    return String.Format(Messages.IsElementEnabledByLinkText, parameters[0]);

                case "iselementvisiblebyid":
                    return String.Format(Messages.IsElementVisibleById, parameters[0]);
                case "iselementvisiblebyname":
                    return String.Format(Messages.IsElementVisibleByName, parameters[0]);
                case "iselementvisiblebycss":
                    return String.Format(Messages.IsElementVisibleByCSS, parameters[0]);
                case "iselementvisiblebyxpath":
                    return String.Format(Messages.IsElementVisibleByXPath, parameters[0]);
                case "iselementvisiblebylinktext":
                    return String.Format(Messages.IsElementVisibleByLinkText, parameters[0]);

                case "iselementfocusedbyid":
                    return String.Format(Messages.IsElementFocusedById, parameters[0]);
                case "iselementfocusedbyname":
                    return String.Format(Messages.IsElementFocusedByName, parameters[0]);
                case "iselementfocusedbycss":
                    return String.Format(Messages.IsElementFocusedByCSS, parameters[0]);
                case "iselementfocusedbyxpath":
                    return String.Format(Messages.IsElementFocusedByXPath, parameters[0]);
                case "iselementfocusedbylinktext":
                    return String.Format(Messages.IsElementFocusedByLinkText, parameters[0]);

                case "verify":
                    return "";
                default:
                    return "";
            }
        }
    }
}
