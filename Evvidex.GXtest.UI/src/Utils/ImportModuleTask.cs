/*
 * Wraps installing a module package into the current KB model as a single task with no steps, for
 * ITask consumers. Run returns true once ModuleManager.InstallModule completes. On failure it
 * writes the error to the console log and ExceptionManager and returns false.
 */
using System;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Exceptions;

namespace Evvidex.GXtest.UI.Utils
{
	class ImportModuleTask : ITask
	{
		ModulePackage gxtestModulePackage;

		public ImportModuleTask(ModulePackage module)
		{
			gxtestModulePackage = module;
		}

		#region ITask implementation

		bool ITask.UseSteps
		{
			get { return false; }
		}

		int ITask.TotalSteps
		{
			get { return 1; }
		}

		string ITask.StartingFeedbackMessage
		{
			get { return Messages.InstallingGXtestModule; }
		}

		string ITask.Title
		{
			get { return Messages.InstallingGXtestModule; }
		}

		/// <summary>
		/// Read each time it is asked for, so it follows whatever KB is current in the UI.
		/// </summary>
		Artech.Architecture.Common.Objects.KnowledgeBase ITask.KB
		{
			get { return UIServices.KB.CurrentKB; }
		}

		bool ITask.Run(ITaskFeedback listener)
		{
			try
			{
				ModuleManager.InstallModule(UIServices.KB.CurrentModel, this.gxtestModulePackage, false);
				return true;
			}
			catch (Exception e)
			{
				ConsoleLog.AddErrorMessage(e.Message, true, true);
				ExceptionManager.LogException(e);
				return false;
			}
		}

		#endregion

		
	}
}
