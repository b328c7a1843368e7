/*
 * Renders an ExecutionResult to HTML through an XSLT template, first resolving the template
 * against the assembly's folder and preferring a culture-specific variant when one exists. Returns
 * whether a report was generated.
 */
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.Common.Results;
using System.IO;
using System.Reflection;

namespace Evvidex.GXtest.Common.Results.Exporter
{
    public static class ToHTML
    {
        public static bool ExportResults(ExecutionResult results, string outputPath, string templatePath, string cultureId = null)
        {
            if (!File.Exists(templatePath))
            {
                // A template path that is not found as given is retried relative to the folder of
                // the executing assembly.
                templatePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), templatePath);
            }

            if (!string.IsNullOrEmpty(cultureId))
            {
                // Example: "report.xslt" with culture "es" gives "report.es.xslt"; if that file
                // does not exist, the plain template is kept.
                string culturePath = templatePath.Replace(".xslt", "." + cultureId + ".xslt");
                if (File.Exists(culturePath))
                {
                    templatePath = culturePath;
                }
            }

            // Returns false without writing when results are null or empty or the template still
            // cannot be found.
            if (results != null && results.ResultsCount > 0 && File.Exists(templatePath))
            {
                XmlUtils.GenerateHTMLReport(results, templatePath, outputPath);
                return true;
            }

            return false;
        }
    }
}
