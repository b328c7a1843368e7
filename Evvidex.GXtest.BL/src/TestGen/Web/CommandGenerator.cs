/*
 * Turns one form control into lines of test-script text built through CommandBuilder. Get switches
 * on the control's runtime type and, for editable inputs, on the type of the variable or attribute
 * the control is based on, producing type, select, click and verify commands. Every command
 * addresses the control by fullCtrlName plus rowStr, which adds a row index for grid columns. The
 * static LastGridName carries state between instances: a Grid control records its name there, and
 * controls built afterwards whose parent is that grid are treated as columns. A grid must
 * therefore be handled before its columns, and the value must be reset for each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.Common.Misc;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers;
using Artech.Genexus.Common;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts.SDT;
using Artech.Udm.Framework;
using Messages = Evvidex.GXtest.Common.Messages;
using Types = Artech.Genexus.Common.Types;

namespace Evvidex.GXtest.BL.TestGen.Web
{
    internal class CommandGenerator
    {
        /// <summary>
        /// Written only when a Grid control is handled in Get and read by later constructors; it
        /// outlives instances, so callers reset it before generating a new script.
        /// </summary>
        internal static string LastGridName = string.Empty;
        private readonly KBModel model;
        private readonly Artech.Genexus.Common.Controls.IGxControl control;
        private readonly Variable variable;
        /// <summary>
        /// Guards isReadOnly so CalculateIsReadOnly runs at most once per instance, on first use of
        /// IsReadOnly.
        /// </summary>
        private bool isReadOnlyCalculated;
        private bool isReadOnly;
        /// <summary>
        /// Control name as the script addresses it, e.g. webCompName W and control Ctl give W.Ctl;
        /// without webCompName it is just the control name.
        /// </summary>
        private readonly string fullCtrlName = string.Empty;
        /// <summary>
        /// Extra argument appended to each control command; stays empty except for grid columns,
        /// where it becomes ", 1" to address the first row.
        /// </summary>
        private string rowStr = string.Empty;

        internal CommandGenerator
            (KBModel model, Artech.Genexus.Common.Controls.IGxControl control, object sourceObject = null,
             string webCompName = null)
        {
            this.model = model;
            this.control = control;
            variable = GetSourceObjectAsVariable(sourceObject);
            fullCtrlName =
                string.IsNullOrEmpty(webCompName) ? control.Name : webCompName + "." + control.Name;
            // Any exception while inspecting the parent or type id leaves rowStr empty, so the
            // control is addressed without a row index.
            try
            {
                // Because && binds tighter than ||, this reads: the parent is the last grid seen,
                // or the type id ends in DataItem but not LayoutDataItem, or it ends in GridItem.
                if ((!string.IsNullOrEmpty(LastGridName) && control.IGxControlParent != null &&
                     LastGridName.Equals(control.IGxControlParent.FullName)) ||
                    (!control.TypeId.EndsWith("LayoutDataItem") &&
                     control.TypeId.EndsWith("DataItem") || control.TypeId.EndsWith("GridItem")))
                {
                    rowStr = ", 1";
                }
            }
            catch
            {
                //could not find out if it's a grid column, proceed without index
            }
        }

        /// <summary>
        /// Lazily computed and cached; only the Edit branch of Get reads it, so other controls
        /// never resolve ReadOnly or column classes.
        /// </summary>
        private bool IsReadOnly
        {
            get
            {
                if (!isReadOnlyCalculated)
                {
                    CalculateIsReadOnly();
                    isReadOnlyCalculated = true;
                }
                return isReadOnly;
            }
        }

        private void CalculateIsReadOnly()
        {
            // An explicit ReadOnly of true settles the answer; a false value still lets a column
            // class below make the control read-only.
            if (control.Properties.ContainsPropertyDefinition("ReadOnly"))
            {
                isReadOnly = bool.Parse((string)control.Properties.GetPropertyValue("ReadOnly"));
                if (isReadOnly)
                {
                    return;
                }
            }
            var colClass = control.Properties.GetPropertyValue("ColumnClass");
            if (colClass != null)
            {
                // Each theme class is resolved through the model by EntityKey to its object name;
                // the control counts as read-only when any of those names appears in
                // CommandBuilder.ReadOnlyClasses.
                var classes = ((GridColumnClassThemeStyle)colClass)
                    .Select(x => model.Objects.Get(x.EntityKey).Name).ToList();
                isReadOnly =
                    classes.Intersect(CommandBuilder.ReadOnlyClasses)
                           .Count() > 0;
            }
        }

        /// <summary>
        /// Normalizes the control's based-on object to a Variable: a Variable is returned as is,
        /// and attributes and SDT items are converted. Anything else, including null, yields null,
        /// which sends Edit controls to the generic phrase path and combos to the blank-option
        /// branch.
        /// </summary>
        private Variable GetSourceObjectAsVariable(object srcObject)
        {
            if (srcObject is Variable)
            {
                return (Variable)srcObject;
            }

            if (srcObject is Artech.Genexus.Common.Objects.Attribute)
            {
                return ((Artech.Genexus.Common.Objects.Attribute)srcObject).ConvertAttributeToVariable();
            }

            if (srcObject is SDTItemEntity)
            {
                return ((SDTItemEntity)srcObject).ConvertSDTItemEntityToVariable();
            }

            return null;
        }

        /// <summary>
        /// Script preamble: the test header for the object, then Start and Maximize, then Go to the
        /// object's Link() call, passed unescaped so it stays an expression rather than a quoted
        /// string.
        /// </summary>
        internal static string GetBeginning(KBObject kbObject)
        {
            var sb = new StringBuilder(TestObjectGen.GetTestHeader(kbObject));
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine(CommandBuilder.GetCommand("Start"));
            sb.AppendLine(CommandBuilder.GetCommand("Maximize"));
            sb.AppendLine();
            sb.AppendLine(CommandBuilder.GetCommandUnescaped("Go", new[] { kbObject.QualifiedNameString + ".Link()" }));
            sb.AppendLine();
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Script footer: a screenshot named TestEndEvidence_&lt;testName&gt;.png with row argument
        /// ", 0" and argument True, a blank line, then End.
        /// </summary>
        internal static string GetEnd(string testName)
        {
            return CommandBuilder.GetControlCommandUnescaped("TakeScreenshot",
                       "TestEndEvidence_" + testName + ".png", ", 0", new[] { "True" }) +
                   Environment.NewLine + Environment.NewLine + CommandBuilder.GetCommand("End");
        }

        /// <summary>
        /// Returns this control's commands below a header line that names it. Read-only edits and
        /// unsupported types return without that header, and excluded types return an empty string
        /// so callers can skip them.
        /// </summary>
        internal string Get()
        {
            string result;
            switch (control.Type)
            {
                case Types.RuntimeControlType.Button:
                    result = CommandBuilder.GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr), GetCaption()) +
                             Environment.NewLine + CommandBuilder.GetCommand("Click", fullCtrlName, rowStr) +
                             Environment.NewLine + string.Format(Messages.WebGenTODOHandleClick, fullCtrlName);
                    break;

                case Types.RuntimeControlType.Edit:
                    // Read-only edits can only be checked, so their text is compared to the
                    // caption instead of typing into them.
                    if (IsReadOnly) //ReadOnly edits
                    {
                        return CommandBuilder
                            .GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetText", fullCtrlName, rowStr), GetCaption());
                    }
                    result = variable != null
                        ? GetCommandsForInputVariable(variable.Type, variable)
                        : GetCommandsForInput();
                    break;

                case Types.RuntimeControlType.Group:
                    result = CommandBuilder.GetVerifyCommand
                        (CommandBuilder.GetCommand("IsControlVisible", fullCtrlName, rowStr));
                    break;

                case Types.RuntimeControlType.Grid:
                    // Recorded before any column of this grid is constructed, so the constructor
                    // can give those columns a row index.
                    LastGridName = control.FullName;
                    result = CommandBuilder.GetVerifyEqualsNotStringCommand(CommandBuilder.GetCommand
                        ("GetRowsCount", fullCtrlName, string.Empty), 3, string.Format(Messages.WebGenGridRows, fullCtrlName)) + Messages.WebGenTODORowsCount;
                    break;

                case Types.RuntimeControlType.Label:
                    result = CommandBuilder
                        .GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetText", fullCtrlName, rowStr), GetCaption());
                    break;

                case Types.RuntimeControlType.ErrorViewer:
                    result = CommandBuilder.GetCommand("GetMessages") + Messages.WebGenTODOErrViewer;
                    break;

                // All selection-style controls share the combo logic; GetCommandsForComboOption
                // adds an IsItemInList check for each of them except a plain ComboBox.
                case Types.RuntimeControlType.ComboBox:
                case Types.RuntimeControlType.DynamicComboBox:
                case Types.RuntimeControlType.RadioButton:
                case Types.RuntimeControlType.Tab:
                case Types.RuntimeControlType.Grouping:
                    result = GetCommandsForCombo();
                    break;

                case Types.RuntimeControlType.CheckBox:
                    result = GetCommandsForCheckbox();
                    break;

                case Types.RuntimeControlType.Script:
                    var userControlType = control.Properties.GetPropertyValueString("UserControlType");
                    // Only the fileupload user control is scripted: two uploads through the input
                    // named files[] with placeholder paths marked for replacement, then a click on
                    // the start button found by CSS.
                    if (userControlType.ToLower().Equals("fileupload"))
                    {
                        result = CommandBuilder.GetCommand("FileUploadByName", "files[]", string.Empty, "full/path/to/file.ext") +
                                 Messages.WebGenTODOSetValidPath + Environment.NewLine +
                                 CommandBuilder.GetCommand("FileUploadByName", "files[]", String.Empty, "full/path/to/file2.ext") +
                                 Messages.WebGenTODOSetValidPath + Environment.NewLine +
                                 CommandBuilder.GetCommand("ClickByCSS", "button[class='btn btn-primary start']", String.Empty);
                    }
                    else
                    {
                        result = string.Format(Messages.WebGenUserControlNotSupported, userControlType, fullCtrlName);
                    }
                    break;

                /* Exclusions */
                case Types.RuntimeControlType.Statement:
                case Types.RuntimeControlType.Line:
                case Types.RuntimeControlType.Shape:
                case Types.RuntimeControlType.Event:
                case Types.RuntimeControlType.SDT:
                case Types.RuntimeControlType.Image:
                case Types.RuntimeControlType.Table:
                case Types.RuntimeControlType.EmbeddedPage:
                    // These layout, decoration, event and embedded types yield no commands, and
                    // the caller drops the empty result.
                    return string.Empty;

                default:
                    return string.Format(Messages.WebGenControlTypeNotSupported, control.Type, fullCtrlName);
            }
            return string.Format(Messages.WebGenCommandsForControl, fullCtrlName) + Environment.NewLine + result;
        }

        private string GetCaption()
        {
            // A missing caption becomes an empty expected value in the verify commands.
            return control.Properties.GetPropertyValueString("Caption") ?? string.Empty;
        }

        /// <summary>
        /// Dispatches on the variable's database type. Text, numeric and date types type generated
        /// values and verify them, BOOLEAN only checks visibility, and BITVAL types true and false.
        /// SDT and unlisted types return a not-supported message.
        /// </summary>
        private string GetCommandsForInputVariable(eDBType type, Variable var)
        {
            switch (type)
            {
                //Char, VarChar or LongVarChar
                case eDBType.CHARACTER:
                case eDBType.VARCHAR:
                case eDBType.LONGVARCHAR:
                    return GetCommandsForVarchar(var);

                //Number or Decimal
                case eDBType.NUMERIC:
                case eDBType.DECIMAL:
                    return GetCommandsForNumeric(var);

                //Date or DateTime
                case eDBType.DATE:
                case eDBType.DATETIME:
                    return GetCommandsForDate(var);

                case eDBType.BOOLEAN:
                    return CommandBuilder.GetVerifyCommand(CommandBuilder.GetCommand("IsControlVisible", fullCtrlName, rowStr));

                case eDBType.BLOB:
                case eDBType.MULTIMEDIA_FILE:
                    return CommandBuilder.GetCommand("FileUpload", fullCtrlName, rowStr, "full/path/to/file.ext") +
                           Messages.WebGenTODOSetValidPath + Environment.NewLine + CommandBuilder.GetVerifyCommand(CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr)
                           + ".EndsWith(\"file.ext\")");

                //Bool
                case eDBType.BITVAL:
                    return GetTypeCommandsForValues(new List<string>() { "true", "false" });

                case eDBType.SDT:
                    return string.Format(Messages.WebGenVarTypeNotSupported, var.Name, var.Type);

                default:
                    return string.Format(Messages.WebGenVarTypeNotSupported, var.Name, var.Type);
            }
        }

        private string GetCommandsForCombo()
        {
            var sb = new StringBuilder();
            // Options come from the enum values of the domain the variable is based on. When that
            // domain has no enum values nothing is appended, so only Get's header line remains.
            if (variable?.DomainBasedOn != null)
            {
                EnumValues enumValues = variable.DomainBasedOn.GetDomainEnumValues();
                if (enumValues?.Values != null)
                    foreach (EnumValue enumValue in enumValues.Values)
                    {
                        sb.AppendLine(GetCommandsForComboOption(enumValue));
                    }
            }
            else
            {
                // Without a domain there are no known options, so a single space is selected and
                // verified as the value.
                sb.AppendLine(CommandBuilder.GetCommand("Select", fullCtrlName, rowStr, new string[]{ " " }));
                sb.AppendLine(CommandBuilder.GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr), " ", string.Format(Messages.WebGenControlOption, fullCtrlName, " ")));
            }
            return sb.ToString();
        }

        private string GetCommandsForComboOption(EnumValue enumValue)
        {
            string verifyItemInList = string.Empty;
            // A plain ComboBox skips the list check; the other selection types first verify that
            // the option's description is listed.
            if (control.Type != Types.RuntimeControlType.ComboBox)
            {
                verifyItemInList = CommandBuilder.GetVerifyCommand(CommandBuilder.GetCommand("IsItemInList", fullCtrlName, rowStr, new string[]{enumValue.Description})) + Environment.NewLine;
            }

            // Selects by description but verifies the underlying value: an option shown as D with
            // value V is selected as D and expected to read back V.
            return verifyItemInList +
                   CommandBuilder.GetCommand("Select", fullCtrlName, rowStr, new string[]{enumValue.Description}) + Environment.NewLine +
                   CommandBuilder.GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr), enumValue.Value,
                                                         string.Format(Messages.WebGenControlOption, fullCtrlName,
                                                                     enumValue.Description));
        }

        private string GetCommandsForCheckbox()
        {
            // Assumes the box starts unchecked: verifies false, clicks, then verifies true.
            return CommandBuilder
                       .GetVerifyEqualsCommand(
                           CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr), "false",
                           string.Format(Messages.WebGenControlUnchecked, fullCtrlName)) + Environment.NewLine + CommandBuilder
                       .GetCommand("Click", fullCtrlName, rowStr) + Environment.NewLine + CommandBuilder
                       .GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr),
                                                 "true", string.Format(Messages.WebGenControlChecked, fullCtrlName));
        }

        private string GetCommandsForDate(Variable var = null)
        {
            // The optional argument falls back to the control's own variable, and the values come
            // from Values.DateTimesList.
            var values = Values.DateTimesList(var ?? variable);
            return GetTypeCommandsForValues(values);
        }

        private string GetCommandsForNumeric(Variable var = null)
        {
            var = var ?? variable;
            // The variable's length, decimals and sign shape the generated numbers, with 4 passed
            // as the final argument to Values.Numeric.
            var values = Values.Numeric(var.Length, var.Decimals, var.Signed, 4);
            return GetTypeCommandsForValues(values);
        }

        /// <summary>
        /// For each value, emits Type, a verify that GetValue reads it back, and a blank line; an
        /// empty list gives an empty string.
        /// </summary>
        private string GetTypeCommandsForValues(List<string> values)
        {
            var sb = new StringBuilder();
            foreach (string value in values)
            {
                sb.AppendLine(CommandBuilder.GetCommand("Type", fullCtrlName, rowStr, value));
                sb.AppendLine(CommandBuilder.GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr), value,
                                               Messages.WebGenDefaultTypeVerifyMessage));
                sb.AppendLine();
            }

            return sb.ToString();
        }

        private string GetCommandsForInput()
        {
            // Without a variable there is no declared length, so a fixed 40 is passed to the
            // phrase generator.
            string phrase = Values.GeneratePhrase(40);
            return GetCommandsForPhrase(phrase);
        }

        internal string GetCommandsForVarchar(Variable var = null)
        {
            var = var ?? variable;
            // The phrase length follows the variable's declared length, so the phrase is sized to
            // the field.
            string phrase = Values.GeneratePhrase(var.Length);
            return GetCommandsForPhrase(phrase);
        }

        /// <summary>
        /// Types the phrase and verifies it, then types it again with " extra" appended and presses
        /// Tab. The final verify expects only the phrase, i.e. that the field discards text beyond
        /// its size.
        /// </summary>
        private string GetCommandsForPhrase(string phrase)
        {
            var sb = new StringBuilder();
            sb.AppendLine(CommandBuilder.GetCommand("Type", fullCtrlName, rowStr, phrase));
            sb.AppendLine(CommandBuilder.GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr), phrase, Messages.WebGenDefaultTypeVerifyMessage));
            sb.AppendLine();
            sb.AppendLine(CommandBuilder.GetCommand("Type", fullCtrlName, rowStr, phrase + " extra"));
            // Unescaped so Keys.Tab is emitted as an expression, not a string.
            sb.AppendLine(CommandBuilder.GetControlCommandUnescaped("SendKeys", fullCtrlName, rowStr, "Keys.Tab") +
                          Messages.WebGenExtraTextRemoved);
            sb.AppendLine(CommandBuilder.GetVerifyEqualsCommand(CommandBuilder.GetCommand("GetValue", fullCtrlName, rowStr), phrase));
            return sb.ToString();
        }
    }
}
