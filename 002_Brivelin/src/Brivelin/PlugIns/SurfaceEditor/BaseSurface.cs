/*
 * Defines a serializable surface element that holds one SurfaceProperties set and a closed
 * outline, and sizes that set from the outline when it is built from a document. Built from
 * properties alone, it gets a fixed unit square and one contour with an empty reference guid.
 * Built from a document, it takes the given contours and refreshes its openings. Notifications
 * from referenced objects are acted on only while a foil is present: openings and deletions
 * reapply the data, and rotations and moves are repeated on this surface. Copy constructors back
 * both CloneUndo and Clone.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyMath.Collections;
using Brivelin.CyCore;
using Brivelin.CyCore.Collections;
using Brivelin.CySolid;
using Brivelin.CyGUI;
using Brivelin.CyGUI.Base;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.Surfaces;
using Brivelin.CyAEC.Specifications;


namespace Brivelin.PlugIns.SurfaceEditor
{
    [SerializableAttribute]
    public class BaseSurface : BaseSurfaceArea
    {
        /// <summary>
        /// Builds a default surface: the given properties gain one contour with an empty reference
        /// guid, and the outline is a closed square with corners (0,0,0), (1,0,0), (1,0,1) and
        /// (0,0,1), one unit wide in X and Z at Y=0.
        /// </summary>
        public BaseSurface(SurfaceProperties props)
        {
            props.Contours.Add(new SurfaceContour(System.Guid.Empty));
            objectProps.Add(props);

            Poly3 poly = new Poly3();
            poly.Points.Add(new Vector3(0, 0, 0));
            poly.Points.Add(new Vector3(1, 0, 0));
            poly.Points.Add(new Vector3(1, 0, 1));
            poly.Points.Add(new Vector3(0, 0, 1));
            poly.Closed = true;
            base.Contours.Add(new Poly3Ex(poly));

            ShowFillPropsInSectionView = true;
        }

        public BaseSurface(Document doc, Poly3ExList contours, SurfaceProperties props, List<Guid> parentGuids, Plane plane)
            : base(doc, contours, new BasePropertiesCollList() { props }, parentGuids, plane)
        {
            this.UpdateOpenings(true);
            ShowFillPropsInSectionView = true;

            SurfaceProperties propsInst = this.objectProps.GetTypedObject(typeof(SurfaceProperties)) as SurfaceProperties;
            if (propsInst != null)
            {
                // A copy of the first outline is moved into the local frame of the plane of its
                // own first contour, so the bounding box measures it in that plane rather than
                // along world axes. Width takes the box Width and Height takes the box Depth. The
                // contours list must hold at least one entry with at least one contour.
                Poly3Ex outlineCopy = new Poly3Ex(contours[0]);
                Plane outlinePlane = new Plane(contours[0].Contours[0]);
                outlineCopy.Transform(outlinePlane.CreateInverseMatrix());
                BBox3 bbox = outlineCopy.GetBBox();
                propsInst.Width = bbox.Width;
                propsInst.Height = bbox.Depth;
                ((AECProperties)propsInst).Materials.CloneOrInstantiateVisuMaterials();
                // The property materials first clone or create their visualization materials, and
                // then update this surface's visualizationMaterials from them.
                propsInst.Material.UpdateVisuMaterials(this.visualizationMaterials);
            }
        }

        /// <summary>
        /// The base handler always runs first; the rest reacts only when Foil is set and the
        /// sender's guid is among ReferencedGuids.
        /// </summary>
        protected override void OnBaseObjectNotification(BaseObjectEventArgs eventArgs)
        {
            base.OnBaseObjectNotification(eventArgs);

            if (this.Foil != null && this.ReferencedGuids.Contains(eventArgs.Sender.ObjectGuid))
            {
                switch (eventArgs.Description)
                {
                    case BaseObjectEventDescription.BaseObjectDeleted:
                    case BaseObjectEventDescription.BaseObjectChanged:
                        // Only changes that carry an opening, and the deletion of a referenced
                        // element, reapply the data; other changes leave this surface as it is.
                        if (eventArgs.Data is BaseOpening || (eventArgs.Description == BaseObjectEventDescription.BaseObjectDeleted && eventArgs.Data == null))
                            this.OnAppliedData(null);
                        break;
                    case BaseObjectEventDescription.BaseObjectRotated:
                        // Rotation data of any other type is ignored; otherwise the same center,
                        // axis and angle are applied to this surface.
                        BaseObjectEventDataRotated rot = eventArgs.Data as BaseObjectEventDataRotated;
                        if (rot != null)
                            this.Rotate(rot.Center, rot.Axis, rot.Angle, false);
                        break;
                    case BaseObjectEventDescription.BaseObjectMoved:
                        // The sender's data is cast directly to Vector3 and passed to Move.
                        this.Move((Vector3)eventArgs.Data, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Carries the section-view fill flag over from the source, whereas the deserialization
        /// constructor always sets it to true.
        /// </summary>
        public BaseSurface(BaseSurface source) : base(source)
        {
            ShowFillPropsInSectionView = source.ShowFillPropsInSectionView;
        }

        public BaseSurface(SerializationInfo info, StreamingContext context) : base(info, context) { ShowFillPropsInSectionView = true; }

        /// <summary>
        /// With no view manager, nothing is inserted.
        /// </summary>
        public override void Insert3DRep(ViewMan3D viewMan)
        {
            if (viewMan != null)
                base.Insert3DRep(viewMan);
        }

        /// <summary>
        /// Plural and genitive have their own resource strings; every other case falls back to the
        /// singular string.
        /// </summary>
        public override string GetTypeName(Brivelin.CyGUI.Base.TypeNameCase nameCase)
        {
            switch (nameCase)
            {
                case Brivelin.CyGUI.Base.TypeNameCase.Plural:
                    return ResourceHelper.GetString("strBaseSurfacePlural");
                case Brivelin.CyGUI.Base.TypeNameCase.Genitive:
                    return ResourceHelper.GetString("strBaseSurfaceGenitive");
                default:
                    return ResourceHelper.GetString("strBaseSurfaceSingular");
            }
        }

        /// <summary>
        /// Keeps whatever guid the copy constructor gives the copy, whereas Clone replaces it with
        /// Guid.NewGuid().
        /// </summary>
        public override object CloneUndo()
        {
            return new BaseSurface(this);
        }

        public override object Clone()
        {
            return new BaseSurface(this) { objectGuid = Guid.NewGuid() };
        }

        /// <summary>
        /// Add custom pages or use the base implementation.
        /// </summary>
        /// <returns>The dialog page of the object.</returns>
        public override System.Collections.IList PreparePageDialog(CyDialogPageArgs args)
        {
            // Returns null without building pages when there is no dialog. Otherwise the title is
            // set, the pages are added, and data events are then switched to AutoAll.
            if (args.PageDialog == null)
                return null;
            args.PageDialog.Text = ResourceHelper.GetString("strBaseSurfaceTitle");
            System.Collections.IList pages = this.AddDialogPages(args);
            args.PageDialog.DataEventHandling = Brivelin.CyGUI.Base.PageEventHandlingType.AutoAll;
            return pages;
        }

        /// <summary>
        /// Gets typed surface properties.
        /// </summary>
        public override BaseSurfaceProperties Props { get { return this.objectProps.GetTypedObject(typeof(SurfaceProperties)) as SurfaceProperties; } }
    }
}
