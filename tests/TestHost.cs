using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brivelin.CyCore;
using Brivelin.CyCore.PlugIn;
using Brivelin.CyCore.Tools;
using Brivelin.CyGUI;
using Brivelin.CyPlugIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Does the host's part in the tests: collects the plug-ins' menu entries and answers their dialogs.</summary>
class TestHost : IPlugInHost, IView
{
    public readonly List<PlugInMenuEntry> Entries = new List<PlugInMenuEntry>();
    public Document Document { get; } = Program.CreateSampleProject();
    public Tool ActiveTool { get; set; }

    public TestHost(IPlugIn plugIn)
    {
        Brivelin.CyCore.Application.ActiveDocument = Document;
        plugIn.Initialize(this);
    }

    public void MenuAddEntry(PlugInMenuEntry entry) { Entries.Add(entry); }

    public void Click(int entry) { Entries[entry].Handler(this, Entries[entry].Text); }

    /// <summary>
    /// While it is not disposed, answers every modal dialog as a user would: the save dialog with the
    /// file (Cancel for null), the others with OK after onDialog, unless onDialog answered.
    /// </summary>
    public static Timer AnswerDialogs(string file, System.Action<Form> onDialog = null)
    {
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                var save = form as CySaveFileDialog;
                if (save != null)
                    save.InitialFile = file;
                else
                    onDialog?.Invoke(form);
                if (form.DialogResult == DialogResult.None)
                    form.DialogResult = save == null || file != null ? DialogResult.OK : DialogResult.Cancel;
                // Mono's message box keeps its text in a field of its own.
                Messages.Add(form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string ?? form.Text);
            }
        };
        timer.Start();
        return timer;
    }

    /// <summary>Texts of the dialogs answered.</summary>
    public static readonly List<string> Messages = new List<string>();
}
