/*
 * Builds a web UI test procedure for a KB object. Generate wraps the per-control commands from
 * GetCommandsForObjectControls between CommandGenerator's fixed beginning and end, picks a free
 * name based on WebTest, and stores the text as a procedure with a driver parameter under the
 * object's parent. GetCommandsForObjectControls walks the object's form controls, recursing into
 * referenced web components, and asks a new CommandGenerator for each remaining control. Progress
 * and failures are logged in a console section.
 */
using System;
using System.Text;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.Common.Misc;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Types;
using Artech.Udm.Framework;
using GeneXusHelper = Evvidex.GXtest.BL.GeneXusWrapper.Helper;
using Messages = Evvidex.GXtest.Common.Messages;
using ConsoleLog = Evvidex.GXtest.BL.Utils.ConsoleLog;

namespace Evvidex.GXtest.BL.TestGen.Web
{
    public class WebUITestGenerator
    {
        public static KBObject Generate(KBObject kbObject)
        {
            ConsoleLog.StartSectionLog(Messages.CreateWebUITestSectionName);
            KBObject generatedProc = null;
            try
            {
                // Clears grid state left by a previous run, since CommandGenerator keeps it in a
                // static field that decides row indexes for grid columns.
                CommandGenerator.LastGridName = String.Empty;
                StringBuilder sb = new StringBuilder(CommandGenerator.GetBeginning(kbObject));
                sb.AppendLine(GetCommandsForObjectControls(kbObject));

                // The name is chosen before GetEnd because the closing screenshot's file name
                // embeds it.
                string testName = ObjectHandler.GetAvailableNameFrom(kbObject, "WebTest");
                sb.AppendLine(CommandGenerator.GetEnd(testName));

                // The procedure takes the driver as its only input parameter, and the text built
                // in sb becomes its source.
                Evvidex.GXtest.BL.Objects.ProcedureDTO procDTO = Evvidex.GXtest.BL.Objects.ProcedureDTO.CreateWebTestDTO(testName, Guid.NewGuid(), sb.ToString(), "Parm(in:&driver);", null);
                generatedProc = procDTO.ToKBObject(kbObject.Model, kbObject.Parent);
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown, so EndSectionLog below runs only on success.
                ConsoleLog.AddErrorMessage(Messages.WebGenFailed + ex.Message, true, true);
                throw ex;
            }

            ConsoleLog.EndSectionLog(Messages.CreateWebUITestSectionName, generatedProc != null);
            return generatedProc;
        }


        private static string GetCommandsForObjectControls(KBObject kbObject, string wcName = "")
        {
            StringBuilder result = new StringBuilder();
            // Each call, recursive ones included, runs its walk inside its own ScopedValuesCache
            // scope.
            using (new ScopedValuesCache())
            {
                foreach (Artech.Genexus.Common.Controls.IGxControl control in Artech.Genexus.Common.Controls.FormHelper.GetControls(kbObject))
                {
                    try
                    {
                        if (control is Artech.Genexus.Common.Parts.Form.DOM.FormElement)
                        {
                            continue; //Tab element
                        }

                        if (control.Type == RuntimeControlType.WebComponent)
                        {
                            // A web component is not scripted itself; the controls of the object
                            // it references are generated instead, named with this control's name
                            // as prefix. Missing references are skipped silently.
                            WebComponentReference webCompRef = control.Properties.GetPropertyValue<WebComponentReference>("webObject");
                            if (webCompRef != null && webCompRef.EntityKey != null)
                            {
                                KBObject wc = kbObject.Model.Objects.Get(webCompRef.EntityKey);
                                if (wc != null)
                                {
                                    result.AppendLine(string.Format(Messages.WebGenCommandsFor, wc.GetFullName()));
                                    result.AppendLine(GetCommandsForObjectControls(wc, control.Name));
                                }
                            }
                        }
                        else
                        {
                            // The object the control is based on, if any, lets CommandGenerator
                            // choose commands by variable type.
                            object parm = control.Properties.GetPropertyValue("CONTROL_BASED_ON_TYPE");
                            string aux = new CommandGenerator(kbObject.Model, control, parm, wcName).Get();
                            // Excluded control types return empty text and are left out.
                            if (!string.IsNullOrWhiteSpace(aux))
                            {
                                result.AppendLine(aux);
                                result.AppendLine();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one control is written into the script as a message, and
                        // the walk goes on with the next control.
                        result.AppendLine(string.Format(Messages.WebGenCommandFailed, control.FullName, ex.Message));
                        result.AppendLine();
                    }
                }
            }
            return result.ToString();
        }
    }
}
