// Stand-in for the CAD host's main window: a menu of the entries that plug-ins add and a plan view
// of the active document. Mouse moves snap and let the active tool's cursor draw, a click sets a
// point (without a tool it selects), a right click finishes the tool; the arrow keys move the
// selection and R turns it, as the host's move and rotate commands do.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brivelin.CyAEC.Elements.Surfaces;
using Brivelin.CyCore.PlugIn;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyPlugIn;
using Brivelin.CyVisu;

namespace Brivelin.CyCore
{
    public class MainWindow : Form, IPlugInHost, IView
    {
        const float Zoom = 40;
        readonly MenuStrip menu = new MenuStrip();
        readonly ViewMap3D viewMap = new ViewMap3D();
        Tool tool;

        public MainWindow(Document document)
        {
            Document = document;
            Text = "Brivelin";
            ClientSize = new Size(900, 600);
            DoubleBuffered = true;
            KeyPreview = true;
            MainMenuStrip = menu;
            Controls.Add(menu);
        }

        public Document Document { get; }

        public Tool ActiveTool
        {
            get { return tool; }
            set
            {
                tool = value;
                viewMap.VisuObjects.Clear();
                Invalidate();
            }
        }

        public void MenuAddEntry(PlugInMenuEntry entry)
        {
            var category = menu.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == entry.Category.ToString())
                ?? (ToolStripMenuItem)menu.Items.Add(entry.Category.ToString());
            category.DropDownItems.Add(entry.Text, entry.Image, (s, e) => entry.Handler(this, entry.Text));
        }

        Vector3 ToModel(Point p) { return new Vector3((p.X - ClientSize.Width / 2) / Zoom, (ClientSize.Height / 2 - p.Y) / Zoom, 0); }
        PointF ToScreen(Vector3 v) { return new PointF(ClientSize.Width / 2 + (float)v.x * Zoom, ClientSize.Height / 2 - (float)v.y * Zoom); }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (tool == null)
                return;
            Vector3 point = ToModel(e.Location);
            tool.SnapInfo = SnapInfo.Find(Document, ref point);
            tool.Cursor.Draw3D(viewMap, point);
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Vector3 point = ToModel(e.Location);
            SnapInfo snap = SnapInfo.Find(Document, ref point);
            if (tool == null)
            {
                Document.SelectedObjects.Clear();
                if (snap.Count > 0)
                    Document.SelectedObjects.Add(snap[0].SnapObject3D);
            }
            else if (e.Button == MouseButtons.Right)
            {
                tool.Finish();
                ActiveTool = null;
            }
            else
            {
                tool.SnapInfo = snap;
                tool.SetPoint(point);
            }
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Vector3 offset = new Vector3(e.KeyCode == Keys.Right ? 1 : e.KeyCode == Keys.Left ? -1 : 0, e.KeyCode == Keys.Up ? 1 : e.KeyCode == Keys.Down ? -1 : 0, 0);
            foreach (BaseObject obj in Document.SelectedObjects)
            {
                if (e.KeyCode == Keys.R)
                    obj.Rotate(new Vector3(), Vector3.zAxis, System.Math.PI / 12, true);
                else if (offset.Length > 0)
                    obj.Move(offset, true);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (BaseSurfaceArea area in Document.Objects.OfType<BaseSurfaceArea>())
                foreach (Poly3 poly in area.Contours.SelectMany(c => c.Contours))
                    e.Graphics.DrawPolygon(Document.SelectedObjects.Contains(area) ? Pens.Red : Pens.Black, poly.Points.Select(ToScreen).ToArray());
            using (var faces = new SolidBrush(Color.FromArgb(80, Color.Green)))
                foreach (VisuObject visu in viewMap.VisuObjects)
                {
                    foreach (Triangle3 t in visu.Children.SelectMany(c => c.Faces))
                        e.Graphics.FillPolygon(faces, new[] { ToScreen(t.p1), ToScreen(t.p2), ToScreen(t.p3) });
                    foreach (Vector3[] line in visu.Lines3D)
                        e.Graphics.DrawLine(Pens.Blue, ToScreen(line[0]), ToScreen(line[1]));
                }
        }
    }
}
