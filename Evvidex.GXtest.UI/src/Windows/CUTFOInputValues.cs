using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.TestGen.DataTypes;

namespace Evvidex.GXtest.UI.Windows
{
    /// <summary>
    /// Dialog where the user types the values of each input parameter of the object a test is created for
    /// </summary>
    public partial class CUTFOInputValues : Form
    {
        private readonly List<SDTLevelDTO> parameters;
        private readonly char separator;

        /// <summary>
        /// Constructor: lists the input parameters of the test's target
        /// </summary>
        public CUTFOInputValues(TestGenData testGenData)
        {
            InitializeComponent();
            this.Icon = testGenData.Rest ? Resources.crtfo_icon : Resources.cutfo_icon;
            this.Text = testGenData.Target.Name + " - " + (testGenData.Rest ? Resources.CreateRestTest : Resources.CreateUnitTest);
            separator = testGenData.Separator;
            parameters = Helper.GetParametersInfo(testGenData.Target).FindAll(p => p.IsParameterToCall && !p.ReadOnly);
            dataSetsCount.Value = Math.Max(dataSetsCount.Minimum, Math.Min(dataSetsCount.Maximum, testGenData.TestCasesCount));
            foreach (SDTLevelDTO parameter in parameters)
            {
                parametersGrid.Rows.Add(parameter.Name, parameter.Type.ToString(), string.Empty);
            }
        }

        /// <summary>
        /// Whether the target has input parameters to give values to
        /// </summary>
        public bool TargetHasParameters
        {
            get { return parameters.Count > 0; }
        }

        /// <summary>
        /// Puts the typed values (one list per parameter, split by the separator) and the data sets count into the generation data
        /// </summary>
        public void RetrieveTestGenData(ref TestGenData testGenData)
        {
            testGenData.ParameterValues = new List<List<string>>();
            foreach (DataGridViewRow row in parametersGrid.Rows)
            {
                string values = row.Cells[valuesColumn.Index].Value?.ToString() ?? string.Empty;
                testGenData.ParameterValues.Add(values.Split(separator).Select(v => v.Trim()).Where(v => v.Length > 0).ToList());
            }
            testGenData.TestCasesCount = (uint)dataSetsCount.Value;
        }
    }
}
