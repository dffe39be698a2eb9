// Stand-in for the CAD host's AEC model (Brivelin.CyAEC*): terrain, buildings, stories, foils and
// groups, surface areas with their contours and properties, mesh objects with their info chunks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Brivelin.CyAEC.Elements.Surfaces;
using Brivelin.CyAEC.Model;
using Brivelin.CyCore;
using Brivelin.CyCore.Collections;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyVisu.Materials;

namespace Brivelin.CyAEC
{
    public static class AECManager
    {
        public static BEnvironment GetEnvironment(Document doc) { return doc.Environment; }
    }
}

namespace Brivelin.CyAEC.Model
{
    public class BGroup : BaseObject
    {
        public BaseObjectCollList BaseObjectList = new BaseObjectCollList();

        public void Add(BaseObject obj)
        {
            BaseObjectList.Add(obj);
            obj.Foil = this as BFoil;
        }
    }

    public class BFoil : BGroup { }

    public class BTerrain { public BFoil Foil = new BFoil { Name = "Terrain" }; }

    public class BStory
    {
        public string Name;
        /// <summary>The story's foils; a new story has one.</summary>
        public BGroup Foils = new BGroup();
        public BStory(string name) { Name = name; Foils.Add(new BFoil { Name = name }); }
    }

    public class BBuilding
    {
        public string Name;
        public List<BStory> Stories = new List<BStory>();
        public BStory CurrentStory;
        public BBuilding(string name) { Name = name; }

        public BStory AddStory(string name)
        {
            Stories.Add(CurrentStory = new BStory(name));
            return CurrentStory;
        }
    }

    public class BEnvironment
    {
        public BTerrain Terrain = new BTerrain();
        public List<BBuilding> Buildings = new List<BBuilding>();
        public BBuilding CurrentBuilding;

        public BBuilding AddBuilding(string name)
        {
            Buildings.Add(CurrentBuilding = new BBuilding(name));
            return CurrentBuilding;
        }
    }
}

namespace Brivelin.CyAEC.Walls
{
    /// <summary>A wall; the plug-ins only name the namespace.</summary>
    public class BWall : BaseObject { }
}

namespace Brivelin.CyAEC.XSD
{
    /// <summary>Schema names of the report export; the plug-ins only name the namespace.</summary>
    public static class XsdNames { }
}

namespace Brivelin.CyAEC.Elements
{
    /// <summary>An opening cut into an element.</summary>
    public class BaseOpening : BaseObject { }
}

namespace Brivelin.CyAEC.Specifications
{
    [Serializable]
    public class AECMaterial
    {
        public System.Drawing.Color Color = System.Drawing.Color.LightGray;
        public VisuMaterial Visu;
        /// <summary>Puts this material's visualization into the object's list.</summary>
        public void UpdateVisuMaterials(VisuMaterialList list)
        {
            list.Clear();
            list.Add(Visu ?? new VisuMaterial { Color = Color });
        }
    }

    [Serializable]
    public class AECMaterialList : List<AECMaterial>
    {
        /// <summary>Gives each material a visualization of its own.</summary>
        public void CloneOrInstantiateVisuMaterials()
        {
            foreach (AECMaterial m in this)
                m.Visu = new VisuMaterial { Color = m.Visu?.Color ?? m.Color };
        }
    }

    [Serializable]
    public class AECProperties : BaseProperties
    {
        public AECMaterialList Materials = new AECMaterialList { new AECMaterial() };
        public AECMaterial Material { get { return Materials[0]; } }
    }
}

namespace Brivelin.CyAEC.Elements.Surfaces
{
    [Serializable]
    public class SurfaceContour
    {
        public Guid RefGuid;
        public SurfaceContour(Guid refGuid) { RefGuid = refGuid; }
        public SurfaceContour(SurfaceContour source) { RefGuid = source.RefGuid; }
        public SurfaceContour(SerializationInfo info, StreamingContext context) { RefGuid = (Guid)info.GetValue("RefGuid", typeof(Guid)); }
    }

    [Serializable]
    public class BaseSurfaceProperties : Specifications.AECProperties
    {
        public List<SurfaceContour> Contours = new List<SurfaceContour>();
        public double Width, Height;

        public override object Clone()
        {
            var props = (BaseSurfaceProperties)base.Clone();
            props.Contours = new List<SurfaceContour>(Contours);
            return props;
        }
    }

    /// <summary>A planar area given by its contours, which may reference other elements.</summary>
    [Serializable]
    public class BaseSurfaceArea : BaseObject
    {
        protected VisuMaterialList visualizationMaterials = new VisuMaterialList();

        public BaseSurfaceArea() { }

        public BaseSurfaceArea(Document doc, Poly3ExList contours, BasePropertiesCollList props, List<Guid> parentGuids, Plane plane)
        {
            Document = doc;
            Contours = contours;
            objectProps.AddRange(props);
            ReferencedGuids = parentGuids;
            Plane = plane;
        }

        public BaseSurfaceArea(BaseSurfaceArea source) : base(source)
        {
            foreach (Poly3Ex contour in source.Contours)
                Contours.Add(new Poly3Ex(contour));
            ReferencedGuids = new List<Guid>(source.ReferencedGuids);
            Plane = source.Plane;
        }

        public BaseSurfaceArea(SerializationInfo info, StreamingContext context) { }

        public Poly3ExList Contours { get; } = new Poly3ExList();
        public List<Guid> ReferencedGuids { get; } = new List<Guid>();
        public bool ShowFillPropsInSectionView { get; set; }
        /// <summary>The plane the area lies in; its outline's frame after a move or rotation.</summary>
        public Plane Plane { get; private set; }
        public virtual BaseSurfaceProperties Props { get { return objectProps.GetTypedObject(typeof(BaseSurfaceProperties)) as BaseSurfaceProperties; } }

        /// <summary>Cuts the openings of the referenced elements; the stand-in has none to cut.</summary>
        public void UpdateOpenings(bool update) { }

        public virtual void Insert3DRep(CySolid.ViewMan3D viewMan) { viewMan.Objects.Add(this); }

        public override void Move(Vector3 offset, bool notify)
        {
            Transform(p => p + offset);
            base.Move(offset, notify);
        }

        public override void Rotate(Vector3 center, Vector3 axis, double angle, bool notify)
        {
            Transform(p => p.Rotate(center, axis, angle));
            base.Rotate(center, axis, angle, notify);
        }

        void Transform(Func<Vector3, Vector3> map)
        {
            foreach (Poly3 poly in Contours.SelectMany(c => c.Contours))
                for (int i = 0; i < poly.Points.Count; i++)
                    poly.Points[i] = map(poly.Points[i]);
            Plane = new Plane(Contours[0].Contours[0]);
        }

        /// <summary>The outline as a fan of triangles.</summary>
        public Triangle3List GetTriangles3D()
        {
            List<Vector3> p = Contours[0].Contours[0].Points;
            Triangle3List triangles = new Triangle3List();
            for (int i = 1; i + 1 < p.Count; i++)
                triangles.Add(new Triangle3(p[0], p[i], p[i + 1]));
            return triangles;
        }
    }
}

namespace Brivelin.CySolid
{
    /// <summary>The 3D view's list of represented objects.</summary>
    public class ViewMan3D { public List<BaseObject> Objects = new List<BaseObject>(); }
}

namespace Brivelin.CyVisu.Files
{
    public static class BrivelinChunkIDs { public const int CYG_CHUNK_ID_INFO = 0x494e; }

    /// <summary>A chunk of an object file: its id and its data.</summary>
    [Serializable]
    public class FileChunk
    {
        public int ChunkID;
        public byte[] Data;
    }

    public class CygFileInfo { public string Product; }

    public static class CygFile
    {
        /// <summary>Reads an info chunk, whose data is the product name in UTF-8; null for other chunks.</summary>
        public static CygFileInfo DecodeInfoChunk(FileChunk chunk)
        {
            if (chunk.ChunkID != BrivelinChunkIDs.CYG_CHUNK_ID_INFO || chunk.Data == null) return null;
            return new CygFileInfo { Product = System.Text.Encoding.UTF8.GetString(chunk.Data) };
        }
    }
}

namespace Brivelin.CyCore.Graphics3D
{
    public class BMeshObject : BaseObject
    {
        public BMeshObject(string fileName, params CyVisu.Files.FileChunk[] info)
        {
            objectProps.Add(new MeshObjectProperties { FileName = fileName, ObjectInfo = info.Length > 0 ? new List<CyVisu.Files.FileChunk>(info) : null });
        }
    }

    [Serializable]
    public class MeshObjectProperties : BaseProperties
    {
        public string FileName;
        public List<CyVisu.Files.FileChunk> ObjectInfo;
    }
}
