/*
 * Static helpers that open, save and focus IDE documents and tool windows through UIServices,
 * catching exceptions so that a UI caller just gets nothing opened or a false result. Most
 * failures are written to the console log as errors and also passed to ExceptionManager.
 * OpenKBObjectDocument only writes to the console, and the positioned OpenDocument overload lets
 * exceptions reach its caller. OpenKBObjectDocument resolves a name and a type string to an
 * object, then goes through the guarded OpenDocument.
 */
using Evvidex.GXtest.BL.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Exceptions;
using Artech.Common.Location;
using Artech.Common.Properties;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Location;
using Artech.Genexus.Common.Objects;
using System;

namespace Evvidex.GXtest.UI.Utils
{
	public static class DocumentManagerWrapper
	{
		public static void OpenDocument(KBObject kbObject)
		{
			try
			{
				// A null object, or a type the document manager cannot open, is skipped silently
				// with no message.
				if (kbObject != null && UIServices.DocumentManager.IsOpenable(kbObject.TypeDescriptor))
				{
					OpenDocumentOptions options = new OpenDocumentOptions();
					UIServices.DocumentManager.OpenDocument(kbObject, options);
				}
			}
			catch (Exception e)
			{
				ConsoleLog.AddErrorMessage(e.Message, true, true);
				ExceptionManager.LogException(e);
			}
		}

		public static void OpenDocument(Artech.Genexus.Common.Objects.Procedure test, int line, int column)
		{
			// The position and the part to show both point at the procedure source, so the editor
			// opens on the given line and column.
			var part = PartType.Procedure;

			SourceCodePosition position = new SourceCodePosition(test, part, line, column);
			OpenDocumentOptions options = new OpenDocumentOptions { Position = position, Part = part };

			UIServices.DocumentManager.OpenDocument(test, options);
		}

		internal static void OpenKBObjectDocument(string kbObjectQName, string objectType)
		{
			OpenKBObjectDocument(new QualifiedName(kbObjectQName), objectType);
		}

		internal static void OpenKBObjectDocument(QualifiedName kbObjectQName, string objectType)
		{
			try
			{
				if (UIServices.KB?.CurrentModel != null)
				{
					Guid typeGUID;

					// Matching ignores case, so "Test" and "TEST" both map to the procedure class.
					// Any other type string falls back to the generic KBObject type GUID. A null
					// objectType throws here and ends up in the catch below.
					switch (objectType.ToLower())
					{
						case "test":
							typeGUID = ObjClass.Procedure;
							break;
						case "testsuite":
							typeGUID = typeof(Evvidex.GXtest.BL.GXObjects.TestSuite).GUID;
							break;
						default:
							typeGUID = typeof(KBObject).GUID;
							break;
					}

					var result = UIServices.KB.CurrentModel.Objects.Get(typeGUID, kbObjectQName);

					OpenDocument(result);
				}
			}
			catch (Exception e)
			{
				ConsoleLog.AddErrorMessage(e.Message, true, true);
			}
		}

		public static bool SaveDocument(KBObject kbObject)
		{
			try
			{
				if (kbObject != null && UIServices.DocumentManager.IsOpenDocument(kbObject))
				{
					return UIServices.DocumentManager.Save(false, kbObject);
				}
				return false;
			}
			catch (Exception e)
			{
				ConsoleLog.AddErrorMessage(e.Message, true, true);
				ExceptionManager.LogException(e);
				return false;
			}
		}

		public static void OpenWindow(Guid windowGuid)
		{
			try
			{
				UIServices.ToolWindows.FocusToolWindow(windowGuid);
			}
			catch (Exception e)
			{
				ConsoleLog.AddErrorMessage(e.Message, true, true);
				ExceptionManager.LogException(e);
			}
		}

		static bool SaveAllDocumentsPrivate()
		{
			try
			{
				return UIServices.DocumentManager.SaveAll(false);
			}
			catch (Exception e)
			{
				ConsoleLog.AddErrorMessage(e.Message, true, true);
				ExceptionManager.LogException(e);
				return false;
			}
		}

		internal static bool SaveAllDocuments()
		{
			try
			{
				// A call from a background thread is marshalled to the UI thread, and the save
				// result is returned from there.
				if (UIServices.Environment.InvokeRequired)
				{
					return UIServices.Environment.Invoke(new Func<bool>(SaveAllDocumentsPrivate));
				}
				return SaveAllDocumentsPrivate();
			}
			catch (Exception e)
			{
				ConsoleLog.AddErrorMessage(e.Message, true, true);
				ExceptionManager.LogException(e);
				return false;
			}
		}		
	}
}
