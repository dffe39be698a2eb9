// Stand-in for the CAD host's dialogs (Brivelin.CyGUI*): dialog data shown in a modal form of its
// pages with OK and Cancel, dialog pages, the report settings control and the save file dialog.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brivelin.CyCore.Export;
using Brivelin.CyUtil.Configuration;
using Brivelin.CyUtil.IO;

namespace Brivelin.CyGUI.Base
{
    public enum UpdateDialogDataResult { NoChanges, Invalid, UpdateOk, DoRefresh }
    public enum TypeNameCase { Singular, Plural, Genitive }
    public enum PageEventHandlingType { None, AutoAll }

    public class CyInitDialogEventArgs : EventArgs { }

    public class CyDialogDefaultsEventArgs : EventArgs
    {
        public CyConfigCategory ConfigCategory { get; set; }
    }

    public class CyPageNode
    {
        public List<CyUserDialogPage> PageNodes = new List<CyUserDialogPage>();
    }

    public class CyDialogPageArgs
    {
        public CyPageDialog PageDialog;
        public CyPageNode PageContainer;
        public CyPageNode ParentPageNode;
    }

    /// <summary>Data edited in a dialog of the pages it adds.</summary>
    [Serializable]
    public abstract class CyDialogData : ICloneable
    {
        public abstract bool AddDialogPages(CyDialogPageArgs args);
        public abstract void CopyValuesTo(CyDialogData destination);
        public abstract bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs);
        public abstract bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs);
        public abstract object Clone();

        /// <summary>Shows the pages modally; on OK each page has written its values into this object.</summary>
        public DialogResult ShowDialog()
        {
            using (var dialog = new CyPageDialog())
            {
                AddDialogPages(new CyDialogPageArgs { PageDialog = dialog, PageContainer = dialog.Pages });
                return dialog.ShowDialog();
            }
        }
    }

    public class CyUserDialogPage : UserControl, ISupportInitialize
    {
        protected bool preInitialized;
        protected Size preInitSize;
        protected string preInitText;

        public Image ListImage { get; set; }
        public Image TreeImage { get; set; }
        public CyDialogData Data { get; private set; }

        public void SetDataReference(CyDialogData data) { Data = data; }

        /// <summary>Builds what a preinitialized page left out; the dialog calls it before showing the page.</summary>
        public virtual void PostInitialize() { preInitialized = false; }

        protected virtual UpdateDialogDataResult UpdateDialogData(bool updateDialogData) { return UpdateDialogDataResult.NoChanges; }
        protected virtual void OnInitDialogPage(object sender, CyInitDialogEventArgs e) { }

        internal void InitDialogPage(object sender)
        {
            if (preInitialized)
                PostInitialize();
            OnInitDialogPage(sender, new CyInitDialogEventArgs());
        }

        internal UpdateDialogDataResult UpdateData(bool updateDialogData) { return UpdateDialogData(updateDialogData); }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A modal dialog of pages, one tab each; OK has every page write its data.</summary>
    public class CyPageDialog : CyForm
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        public readonly CyPageNode Pages = new CyPageNode();
        public PageEventHandlingType DataEventHandling;

        public CyPageDialog() { Controls.Add(tabs); tabs.BringToFront(); }

        protected override void OnLoad(EventArgs e)
        {
            foreach (CyUserDialogPage page in Pages.PageNodes)
            {
                page.InitDialogPage(this);
                var tab = new TabPage(page.Text);
                ClientSize = new Size(Math.Max(ClientSize.Width, page.Width + 16), Math.Max(ClientSize.Height, page.Height + 64));
                page.Dock = DockStyle.Fill;
                tab.Controls.Add(page);
                tabs.TabPages.Add(tab);
            }
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                e.Cancel = Pages.PageNodes.Count(p => p.UpdateData(true) == UpdateDialogDataResult.Invalid) > 0;
            base.OnFormClosing(e);
        }
    }

    /// <summary>Shows and edits a report's template and output file.</summary>
    public class ReportDataControl : UserControl
    {
        readonly TextBox template = new TextBox(), output = new TextBox();
        ReportData settings;

        public ReportDataControl()
        {
            AddRow("Template", template, 4);
            AddRow("Output", output, 30);
            Size = new Size(360, 56);
        }

        void AddRow(string label, TextBox box, int y)
        {
            Controls.Add(new Label { Text = label, Location = new Point(0, y + 3), AutoSize = true });
            box.SetBounds(70, y, 286, 20);
            box.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(box);
        }

        public ReportData ReportSettings
        {
            get { return settings; }
            set
            {
                settings = value;
                template.Text = value?.TemplateFile;
                output.Text = value?.ExportFile;
            }
        }

        /// <summary>Writes the shown template and output file into the settings.</summary>
        public void UpdateTemplateFile()
        {
            if (settings == null)
                return;
            settings.TemplateFile = template.Text;
            settings.ExportFile = output.Text;
        }
    }
}

namespace Brivelin.CyGUI
{
    /// <summary>A form with OK and Cancel at its foot.</summary>
    public class CyForm : Form
    {
        public CyForm()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            StartPosition = FormStartPosition.CenterParent;
        }
    }

    /// <summary>Asks for the name of a file to write.</summary>
    public class CySaveFileDialog : CyForm
    {
        readonly TextBox file = new TextBox { Dock = DockStyle.Top };

        public CySaveFileDialog(CyFileType fileType, List<string> writers)
        {
            Text = "Save " + fileType + " " + string.Join(" ", writers);
            Controls.Add(file);
            ClientSize = new Size(420, 60);
        }

        public string InitialFile { get { return file.Text; } set { file.Text = value; } }
        public string ChosenFile { get { return file.Text; } }
    }
}
