/*
 * Tests the surface editor's surfaces and tools, through TestHost and through a bare Document.
 * They cover the two drawing tools fed with points, how a surface follows the moves, rotations and
 * deletion of the surfaces in its ReferencedGuids, cloning and the page dialog, and what the
 * tools' cursors draw into a ViewMap3D. Points are compared to within 1e-9 by AssertPoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivelin.CyCore;
using Brivelin.CyCore.Tools;
using Brivelin.CyGUI.Base;
using Brivelin.CyMath;
using Brivelin.PlugIns.SurfaceEditor;
using Brivelin.PlugIns.SurfaceEditor.Tools;
using Xunit;

public class SurfaceEditorTests
{
    static Vector3 V(double x, double y, double z = 0) { return new Vector3(x, y, z); }

    /// <summary>
    /// A unit square at z = 0 from (x, 0) to (x + 1, 1), added to the document with the given
    /// references; Square(document, 5) spans x from 5 to 6.
    /// </summary>
    static BaseSurface Square(Document document, double x, params Guid[] references)
    {
        BaseSurface surface = Program.Surface(document, V(x, 0), V(x + 1, 0), V(x + 1, 1), V(x, 1));
        surface.ReferencedGuids.AddRange(references);
        document.AddObject(surface);
        return surface;
    }

    static void AssertPoint(Vector3 expected, Vector3 actual)
    {
        // The message prints both points through Vector3.ToString as x y z.
        Assert.True((expected - actual).Length < 1e-9, expected + " != " + actual);
    }

    [Fact]
    public void RectangleToolEntryMakesASurfaceFromTwoPoints()
    {
        var host = new TestHost(new SurfaceEditorPlugIn());
        host.Click(1);
        var tool = Assert.IsType<ToolSurfaceRectangle>(host.ActiveTool);

        // Corners (10, 10) and (13, 12) give a surface 3 wide and 2 high; the second point alone
        // makes it, with no Finish call.
        tool.SetPoint(V(10, 10));
        tool.SetPoint(V(13, 12));

        var surface = host.Document.Objects.OfType<BaseSurface>().Last();
        // The document's existing surface plus the new one.
        Assert.Equal(2, host.Document.Objects.OfType<BaseSurface>().Count());
        Assert.Equal(3, surface.Props.Width, 9);
        Assert.Equal(2, surface.Props.Height, 9);
        Assert.Equal(0, tool.Count);
    }

    [Fact]
    public void SnapAreaToolEntryMakesASurfaceOnTheSnappedPlaneThatFollowsIt()
    {
        var host = new TestHost(new SurfaceEditorPlugIn());
        host.Click(2);
        var tool = Assert.IsType<SnapAreaTool>(host.ActiveTool);
        var roof = host.Document.Objects.OfType<BaseSurface>().Single();

        Vector3 point = V(-3, -1);
        // Find lifts (-3, -1, 0) onto the roof under it and hands its result to the tool, in the
        // place of what the view snapped to.
        tool.SnapInfo = SnapInfo.Find(host.Document, ref point);
        tool.SetPoint(point);
        tool.Finish();

        var surface = host.Document.Objects.OfType<BaseSurface>().Last();
        // The new surface references only the roof it was snapped to.
        Assert.Equal(roof.ObjectGuid, surface.ReferencedGuids.Single());
        // The roof is tilted: its size is measured in its own plane.
        Assert.Equal(6, surface.Props.Width, 9);
        Assert.Equal(Math.Sqrt(45), surface.Props.Height, 9);

        // After the roof is moved by (1, 2, 3), the bounding boxes of the roof and the new surface
        // must still be equal.
        roof.Move(V(1, 2, 3), true);
        AssertPoint(roof.Contours.GetBBox().Min, surface.Contours.GetBBox().Min);
        AssertPoint(roof.Contours.GetBBox().Max, surface.Contours.GetBBox().Max);
    }

    /// <summary>Records the notifications that reach it, as an object of the document.</summary>
    class Listener : BaseObject
    {
        public readonly List<BaseObjectEventArgs> Heard = new List<BaseObjectEventArgs>();
        protected override void OnBaseObjectNotification(BaseObjectEventArgs eventArgs) { Heard.Add(eventArgs); }
    }

    [Fact]
    public void SurfaceFollowsMovesRotationsAndDeletionOfWhatItReferencesOnly()
    {
        var document = new Document();
        var target = Square(document, 0);
        var other = Square(document, 5);
        // The follower references target only; other is there to show that a surface it does not
        // reference cannot move it.
        var follower = Square(document, 0, target.ObjectGuid);
        var listener = new Listener();
        // The listener joins the document to hear what the follower sends.
        document.AddObject(listener);

        // The deletion of what it references makes the surface reapply its data.
        document.NotifyObjects(new BaseObjectEventArgs(target, BaseObjectEventDescription.BaseObjectDeleted, null));
        // The follower's answer reaches the other objects as a BaseObjectChanged with the follower
        // as sender.
        Assert.Contains(listener.Heard, e => e.Sender == follower && e.Description == BaseObjectEventDescription.BaseObjectChanged);

        target.Move(V(1, 0), true);
        other.Move(V(0, 7), true);
        // Only target's move shows: the follower's first corner goes from (0, 0) to (1, 0), and
        // other's (0, 7) is not added.
        AssertPoint(V(1, 0), follower.Contours[0].Contours[0].Points[0]);

        target.Rotate(V(0, 0), Vector3.zAxis, Math.PI / 2, true);
        other.Rotate(V(0, 0), Vector3.zAxis, Math.PI / 2, true);
        // A quarter turn about z through the origin takes (1, 0) to (0, 1); cos(π/2) is not
        // exactly 0 in doubles, which is why AssertPoint compares with a tolerance.
        AssertPoint(V(0, 1), follower.Contours[0].Contours[0].Points[0]);
    }

    [Fact]
    public void CloneIsANewSurfaceAndCloneUndoTheSameWithItsTitleAndNames()
    {
        var surface = Square(new Document(), 0);

        var clone = (BaseSurface)surface.Clone();
        var undo = (BaseSurface)surface.CloneUndo();
        // Moving the clone must leave the original's corner at (0, 0), so the two share no points.
        clone.Move(V(1, 0), false);

        Assert.NotEqual(surface.ObjectGuid, clone.ObjectGuid);
        Assert.Equal(surface.ObjectGuid, undo.ObjectGuid);
        AssertPoint(V(0, 0), surface.Contours[0].Contours[0].Points[0]);

        var dialog = new CyPageDialog();
        // The dialog itself is checked for the title and the event handling that the surface sets
        // on it.
        surface.PreparePageDialog(new CyDialogPageArgs { PageDialog = dialog, PageContainer = dialog.Pages });
        Assert.Equal("Surface", dialog.Text);
        Assert.Equal(PageEventHandlingType.AutoAll, dialog.DataEventHandling);
        Assert.Equal("Surfaces", surface.GetTypeName(TypeNameCase.Plural));
        Assert.Equal("Surface's", surface.GetTypeName(TypeNameCase.Genitive));
    }

    [Fact]
    public void RectangleCursorDrawsTheCrosswireBeforeTheFirstPointAndTheRectangleAfter()
    {
        var tool = new ToolSurfaceRectangle(new Document());
        var view = new ViewMap3D();

        // Before any point, the cursor draws two crosswire lines whose midpoint is the cursor
        // point.
        tool.Cursor.Draw3D(view, V(1, 1));
        // The second assertion reads this same list, so the cursor has to reuse its VisuObject and
        // replace the crosswire with the rectangle.
        var lines = view.VisuObjects.Single().Lines3D;
        Assert.Equal(2, lines.Count);
        AssertPoint(V(1, 1), lines[0][0] + (lines[0][1] - lines[0][0]) * 0.5);

        tool.SetPoint(V(0, 0));
        tool.Cursor.Draw3D(view, V(2, 1));
        // The four edges start at the rectangle's corners in turn, from the first point (0, 0) to
        // x = 2 and y = 1 of the cursor point.
        Assert.Equal(new[] { "0 0 0", "2 0 0", "2 1 0", "0 1 0" }, lines.Select(l => l[0].ToString()));
    }

    [Fact]
    public void PlaneCursorDrawsTheSnappedPlaneAndEveryAddedPlaneAsFaces()
    {
        var document = new Document();
        Square(document, 0);
        Square(document, 5);
        var tool = new SnapAreaTool(document);
        var view = new ViewMap3D();
        // Find lifts p by ref and stores what was snapped on the tool before each draw or point,
        // as the view would.
        Func<Vector3, Vector3> snap = p => { tool.SnapInfo = SnapInfo.Find(document, ref p); return p; };

        tool.Cursor.Draw3D(view, snap(V(0.5, 0.5)));
        var visu = view.VisuObjects.Single();
        Assert.Equal(2, visu.Lines3D.Count);
        // Over the first square, the snapped plane is drawn as two faces beside the crosswire's
        // two lines.
        Assert.Equal(2, visu.Children.Single().Faces.Count);

        tool.SetPoint(snap(V(0.5, 0.5)));
        tool.SetPoint(snap(V(5.5, 0.5)));
        tool.Cursor.Draw3D(view, snap(V(20, 20)));
        // (20, 20) lies over neither square, so nothing is snapped there; the four faces come from
        // the two planes added by the points.
        Assert.Equal(4, visu.Children.Single().Faces.Count);
    }
}
