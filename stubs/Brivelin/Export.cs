// Stand-in for the CAD host's report export (Brivelin.CyCore.Export, CyAEC's report writer):
// report settings and a writer that puts a table or a list of objects into the chosen file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Brivelin.CyCore.Export;
using Brivelin.CyGUI;
using Brivelin.CyGUI.Base;
using Brivelin.CyUtil;
using Brivelin.CyUtil.IO;

namespace Brivelin.CyCore.Export
{
    public enum ExportMode { File, Automatic }
    public enum ExportError { None, General, Canceled, Cancel, Unknown }
    public enum ReportDocType { csv }

    /// <summary>Settings of a report: template, output file and document type.</summary>
    [Serializable]
    public abstract class ReportData : CyDialogData, ISerializable
    {
        protected ReportData() { }

        protected ReportData(ReportData source)
        {
            TemplateFile = source.TemplateFile;
            ExportFile = source.ExportFile;
            DocType = source.DocType;
            Parent = source.Parent;
        }

        protected ReportData(SerializationInfo info, StreamingContext context)
        {
            TemplateFile = info.GetString("TemplateFile");
            ExportFile = info.GetString("ExportFile");
            DocType = (ReportDocType)info.GetValue("DocType", typeof(ReportDocType));
        }

        public string TemplateFile { get; set; }
        public string ExportFile { get; set; }
        public ReportDocType DocType { get; set; }
        public object Parent { get; set; }

        /// <summary>Sets the template to the named file in the text files' default folder.</summary>
        protected void InitializeTemplateFile(string fileName)
        {
            TemplateFile = Path.Combine(IOManager.IORegistry[CyFileType.Text].DefaultPaths[0].Path, fileName);
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            var data = (ReportData)destination;
            data.TemplateFile = TemplateFile;
            data.ExportFile = ExportFile;
            data.DocType = DocType;
        }

        public override bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            TemplateFile = eventArgs.ConfigCategory.GetValue("TemplateFile", TemplateFile);
            ExportFile = eventArgs.ConfigCategory.GetValue("ExportFile", ExportFile);
            return true;
        }

        public override bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            eventArgs.ConfigCategory.SetValue("TemplateFile", TemplateFile);
            eventArgs.ConfigCategory.SetValue("ExportFile", ExportFile);
            return true;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("TemplateFile", TemplateFile);
            info.AddValue("ExportFile", ExportFile);
            info.AddValue("DocType", DocType);
        }
    }
}

namespace Brivelin.CyAEC
{
    /// <summary>
    /// Writes a report to Props.ExportFile: the export variables, then the export table (a header
    /// line and a line a row) or each object of the generic list (its public values on a line, its
    /// images as PNG files beside the file, its lists' items on lines of their own).
    /// </summary>
    public class AECReportWriter
    {
        readonly ReportData props;
        int imageCount;
        protected DataTable exportTable;
        protected IEnumerable genericExportList;
        public Dictionary<string, string> ExportVariables = new Dictionary<string, string>();

        public AECReportWriter(ReportData reportData, bool oldVersion) { props = reportData; }

        public virtual ReportData Props { get { return props; } }

        public ExportError Write() { return Write(ExportMode.File); }

        public virtual ExportError Write(ExportMode exportMode)
        {
            if (string.IsNullOrEmpty(Props.ExportFile))
                return ExportError.General;
            imageCount = 0;
            try
            {
                using (var writer = new StreamWriter(Props.ExportFile))
                {
                    foreach (var variable in ExportVariables)
                        writer.WriteLine(variable.Key + ";" + variable.Value);
                    if (exportTable != null)
                    {
                        writer.WriteLine(string.Join(";", exportTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                        foreach (DataRow row in exportTable.Rows)
                            writer.WriteLine(string.Join(";", row.ItemArray));
                    }
                    foreach (object item in genericExportList ?? new object[0])
                        WriteValues(writer, item);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ExternalException)
            {
                Logging.Log(this, e);
                return ExportError.General;
            }
            return ExportError.None;
        }

        void WriteValues(TextWriter writer, object item)
        {
            var values = new List<string>();
            var lists = new List<IEnumerable>();
            foreach (var property in item.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            {
                object value = property.GetValue(item, null);
                if (value is Image)
                {
                    string file = Path.ChangeExtension(Props.ExportFile, null) + "_" + ++imageCount + ".png";
                    ((Image)value).Save(file, ImageFormat.Png);
                    value = Path.GetFileName(file);
                }
                else if (value is IEnumerable && !(value is string))
                {
                    lists.Add((IEnumerable)value);
                    continue;
                }
                values.Add(property.Name + "=" + value);
            }
            writer.WriteLine(string.Join(";", values));
            foreach (object child in lists.SelectMany(l => l.Cast<object>()))
                WriteValues(writer, child);
        }

        /// <summary>Asks for the output file, offering the current one.</summary>
        protected virtual bool GetExportFile()
        {
            using (var fileDialog = new CySaveFileDialog(CyFileType.Text, IOManager.IORegistry[CyFileType.Text].Writers))
            {
                fileDialog.InitialFile = Props.ExportFile;
                if (fileDialog.ShowDialog() != DialogResult.OK)
                    return false;
                Props.ExportFile = fileDialog.ChosenFile;
                return true;
            }
        }
    }
}
