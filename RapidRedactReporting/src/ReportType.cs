/*
 * Keeps a registry of report kinds keyed by short code and makes report instances on request. The
 * static constructor registers the summary report and the other report classes. Each ReportType
 * reads its display name, formats, default format and multi-document flag from the report class's
 * static non-public fields by reflection. Unknown codes fall back to the summary type, and
 * MakeReport builds a report through the class's parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using OCL_Logging;

namespace RapidRedact.Reporting
{
    public class ReportType
    {
        private static readonly ReportType summaryReportType;
        

        public readonly string Code;
        public readonly ReportFormat[] Formats;
        public readonly ReportFormat DefaultFormat;
        public readonly bool MultiDocument;

        private Type reportType;
        private string name;

        static Dictionary<string, ReportType> typesByCode;

        static ReportType()
        {
            summaryReportType = new ReportType("summary", typeof(SummaryReport));

            typesByCode = new Dictionary<string, ReportType>();
            
            // The summary type is added directly, which skips the Report subclass check made by
            // the other overload.
            AddReportType(summaryReportType);

            AddReportType("redaction list", typeof(RedactionListReport));
            AddReportType("ex codes by file", typeof(ExemptionCodeByFileReport));
            AddReportType("ex codes by page", typeof(ExemptionCodeByPageReport));
            AddReportType("ex code counts", typeof(ExemptionCodeCountReport));
            AddReportType("ex code legend", typeof(ExemptionCodeLegend));
        }

        public static ReportType[] GetAll()
        {
            ReportType[] allTypes = new ReportType[typesByCode.Values.Count];
            // Copies the types into a new array, so callers cannot change the registry through it.
            typesByCode.Values.CopyTo(allTypes, 0);

            return allTypes;
        }

        public static ReportType GetTypeForCode(string code)
        {
            // A null or unregistered code gives the summary type. "ex codes by page" maps to
            // ExemptionCodeByPageReport, and any unregistered string maps to SummaryReport.
            if (code == null || !typesByCode.ContainsKey(code))
                return summaryReportType;

            return typesByCode[code];
        }


        public override string ToString()
        {
            return name;
        }


        public Report MakeReport()
        {
            object[] constructorArgs = new object[0];
            Type[] argTypes = new Type[0];

            // GetConstructor with no argument types finds only a public parameterless constructor.
            // Without one it returns null, and the call throws.
            return reportType.GetConstructor(argTypes).Invoke(constructorArgs) as Report;
        }


        private ReportType(string code, Type reportType)
        {
            if (code == null)
                throw new ArgumentNullException("Report types must have a non-null code.", "code");

            this.reportType = reportType;
            this.Code = code;

            name = reportType.Name;
            Formats = new ReportFormat[] { };
            DefaultFormat = null;
            MultiDocument = false;

            // Internal static fields count as NonPublic, so these bindings find fields declared
            // like those in the report classes.
            BindingFlags bindings = BindingFlags.NonPublic | BindingFlags.Static;
            try
            {
                FieldInfo typeNameField = reportType.GetField("TypeName", bindings);
                name = (string)typeNameField.GetValue(reportType);

                FieldInfo formatsField = reportType.GetField("Formats", bindings);
                Formats = (ReportFormat[])formatsField.GetValue(reportType);

                FieldInfo defaultFormatField = reportType.GetField("DefaultFormat", bindings);
                DefaultFormat = (ReportFormat)defaultFormatField.GetValue(reportType);

                FieldInfo multiDocField = reportType.GetField("MultiDocument", bindings);
                MultiDocument = (bool)multiDocField.GetValue(reportType);
            }
            catch (Exception e)
            {
                Log.Error(e, string.Format("Failed to construct report type {1} with code {0}",
                    code, reportType));
            }
        }


        private static void AddReportType(string code, Type type)
        {
            Type reportBaseType = typeof(Report);
            if (!type.IsSubclassOf(reportBaseType))
                throw new ArgumentException(string.Format(
                    "Cannot add report type {0} because it is not a sub-class of {1}",
                    type, reportBaseType));

            AddReportType(new ReportType(code, type));
        }

        private static void AddReportType(ReportType newReportType)
        {
            // Dictionary.Add throws on a repeated code, so each code can be registered only once.
            typesByCode.Add(newReportType.Code, newReportType);

            Log.Verbose(string.Format("Added report type {0}", newReportType), 1);
        }
    }
}
