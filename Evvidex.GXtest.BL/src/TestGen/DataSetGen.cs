using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Artech.Architecture.Common.Collections;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvidex.GXtest.BL.TestGen
{
    public class DataSetGen
    {
        public static List<DataSet> GetData(List<SDTLevelDTO> levels, KBModel model = null, int valuesCount = -1, string separator = ",")
        {
            List<DataSet> dataSetList = new List<DataSet>();

            foreach (SDTLevelDTO level in levels)
            {
                DataSet d = new DataSet
                {
                    Level = level,
                    Values = ((level.IsParameterToCall && !level.ReadOnly) ? GetValuesFromLevel(level, model, valuesCount, separator) : new List<string>())
                };

                dataSetList.Add(d);
            }

            return dataSetList;
        }

        private static List<string> GetValuesFromLevel(SDTLevelDTO level, KBModel model = null, int count = -1, string separator = ",")
        {
            // Special case: TestCaseId should be handled always the same (just one value) so it doesn't multiply generated combinations
            if (level.Name == Common.Misc.Constants.TestCaseID)
            {
                return new List<string> { "\"0\"" };
            }

            // Collection case
            if (level.IsCollection)
            {
                List<string> values = new List<string> { "[]" };

                int amountOfValues = (count == -1) ? 2 : count;
                for (int i = 1; i < amountOfValues; i++)
                {
                    SDTLevelDTO clone = level.Copy(true);

                    // cloning the collection object itself (with Artech's Clone()) changes lots of propeties from inner attribute nodes
                    // so for this to work as expected, I'm cloning the SDTLevelDTO object (which is not an Artech one) and setting the 'IsCollection'
                    // property to false so the method doesn't goes into a loop.
                    clone.IsCollection = false;

                    values.Add("[" + string.Join(separator, GetValuesFromLevel(clone, model, -1, separator)) + "]");
                }

                return values;
            }

            // If the domain defines test values, we'll use those
            if (level.IsDomainBased)
            {
                KBObject domain = ObjectHandler.GetObject(model, "Domain", level.DomainName);
                if (domain != null)
                {
                    var value = domain.GetPropertyValue<string>(Package.Properties.Domain.DomainTestValuesPropertyName);
                    if (!string.IsNullOrEmpty(value))
                        return value.Split(',').ToList();
                    else
                    {
                        // Default to enumerating if elements have been defined
                        if (level.IsEnumerated && level.EnumValues != null && level.EnumValues.Count > 0)
                        {
                            // default values
                            if (count == -1 || count >= level.EnumValues.Count)
                                return level.EnumValues.Keys.ToList();

                            List<string> res = new List<string>(level.EnumValues.Keys.ToList());
                            res.RemoveRange(count, (res.Count - count));
                            return res;
                        }
                    }
                }
            }

            if (Helper.IsBasic_eDBType(level.Type))  //not domain related
            {
                return BasicTypeValues(level);
            }
            else
            {
                switch (level.Type)
                {
                    case eDBType.GX_COLLECTION:
                        {
                            return new List<string> { GenUtils.SDTInit(level) };
                        }
                    case eDBType.GX_SDT:
                        {
                            return new List<string> { string.Empty };
                        }
                    default:
                        return new List<string> { string.Empty };
                }
            }
        }

        internal static List<string> BasicTypeValues(SDTLevelDTO level)
        {
            switch (level.Type)
            {
                case eDBType.AUDIO:
                    return new List<string> { "audioURI" }; //audioURI is one of the default audio naming conventions (so the app generator uploads it as static audio src)

                case eDBType.BOOLEAN:
                    return new List<string> { "true", "false" };

                //string variants (currently no configuration exists with respect to format)
                case eDBType.CHARACTER:
                case eDBType.VARCHAR:
                case eDBType.LONGVARCHAR:
                    return new List<string> { "autogenerated default string value", string.Empty };

                case eDBType.BLOB:
                    return new List<string> { "Load blob content" };

                case eDBType.BINARY:
                    return new List<string> { "Load file content" };

                case eDBType.DATE:
                    return Values.DatesList();

                case eDBType.DATETIME:
                    return Values.DateTimesList();

                case eDBType.IMAGE:
                    return new List<string> { "imageURI" }; //imageURI is one of the default image naming conventions (so the app generator uploads it as static image src)

                case eDBType.GUID:
                    return GUIDvalues(2);

                case eDBType.NUMERIC:
                    return NumericValues(level);

                case eDBType.VIDEO:
                    return new List<string> { "videoURI" }; //videoURI is one of the default video naming conventions (so the app generator uploads it as static video src)

                default:
                    return new List<string> { };
            }
        }

        private static List<string> NumericValues(SDTLevelDTO level, int count = 5)
        {
            return Values.Numeric(level.Length, level.Decimals, level.Signed, count);
        }

        private static List<string> GUIDvalues(int count = 2)
        {
            List<string> values = new List<string> { Guid.Empty.ToString() };
            for (int i = 1; i < count; i++)
            {
                values.Add(Guid.NewGuid().ToString());
            }
            return values;
        }
    }
}
