/*
 * Measures how much of the KB's design model is covered by tests and exposes the figures as
 * MSBuild outputs. After a premium license check and a KB check, ObjectCoverageDataLoader is
 * loaded and then asked for the current coverage, total, covered and ignored counts. Failures are
 * raised as exceptions, then reported with the stack trace and logged. Each failure path therefore
 * closes the section with retVal false.
 */
using System;
using Evvidex.GXtest.BL.Coverage;
using Evvidex.GXtest.BL.License;
using Artech.Architecture.Common.Services;
using Artech.Common.Exceptions;
using Artech.MsBuild.Common;
using Microsoft.Build.Framework;
using Evvidex.GXtest.Common;

namespace Evvidex.GXtest.Tasks
{
    public class MeasureTestsCoverage : GXtestLicensedTask
    {
        [Output]
        public  int Coverage { get; set; }
        [Output]
        public int TotalObjects { get; set; }
        [Output]
        public int IgnoredCount { get; set; } 
        [Output]
        public int NotCoveredCount { get; set; } 
        [Output]
        public int CoveredCount { get; set; }
       
        /// <summary>
        /// The same section name opens and closes the output section.
        /// </summary>
        protected string TaskSectionName { get {return Messages.MeasureTestsCoverageTaskName; } }

        public override bool Execute()
        {
            bool retVal = true;
            try
            {
                InitializeTask();
                
                CommonServices.Output.StartSection(TaskSectionName);
                
                string message = string.Empty;
                if (!CheckLicense(LicenseLayer.PremiumLayerId, out message))
                {
                    throw new Exception(message);
                }
                
                if (KB == null)
                {
                    throw new Exception(Messages.OpenKBFirst);
                }
                
                var loader = new ObjectCoverageDataLoader(KB.DesignModel);

                loader.Load();

                // The tuple is deconstructed by position in the order coverage, total, covered,
                // ignored, which differs from the order of the assignments below.
                var (coverage, total, covered, ignored) = loader.GetCurrentCoverageValues();
                Coverage = coverage;
                TotalObjects = total;
                IgnoredCount = ignored;
                CoveredCount = covered;
                
                // Derived from total and covered alone: with 10 objects and 6 covered,
                // NotCoveredCount is 4 whatever IgnoredCount holds.
                NotCoveredCount = TotalObjects - CoveredCount;
            }
            catch (Exception ex)
            {
                CommonServices.Output.AddErrorLine(ex.Message);
                CommonServices.Output.AddErrorLine(ex.StackTrace);
                ExceptionManager.LogException(ex);
                retVal = false;
            }
            finally
            {
                CommonServices.Output.EndSection(TaskSectionName, retVal);
                OutputUnsubscribe();
            }

            return retVal;
        }
    }
}
