// Stand-in for the CAD host's core (Brivelin.CyCore, CyPlugIn, CyUtil): a document of objects that
// tell each other of moves, rotations and changes, the plug-in interfaces, configuration and paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brivelin.CyAEC.Model;
using Brivelin.CyCore.Collections;
using Brivelin.CyCore.Tools;
using Brivelin.CyGUI.Base;
using Brivelin.CyMath;

namespace Brivelin.CyCore
{
    public class Document
    {
        public BEnvironment Environment = new BEnvironment();
        public List<CyDialogData> DataObjects = new List<CyDialogData>();
        public BaseObjectCollList SelectedObjects = new BaseObjectCollList();

        /// <summary>Every object of the model: the foils and what they hold.</summary>
        public IEnumerable<BaseObject> Objects
        {
            get
            {
                var foils = new List<BFoil> { Environment.Terrain.Foil };
                foreach (BBuilding building in Environment.Buildings)
                    foreach (BStory story in building.Stories)
                        foils.AddRange(story.Foils.BaseObjectList.OfType<BFoil>());
                return foils.Concat(foils.SelectMany(f => f.BaseObjectList.Cast<BaseObject>())).ToList();
            }
        }

        /// <summary>Adds an object to the given foil, else to the current story's first foil (or the terrain's).</summary>
        public void AddObject(BaseObject obj, BFoil foil = null)
        {
            BStory story = Environment.CurrentBuilding?.CurrentStory;
            foil = foil ?? (story != null ? (BFoil)story.Foils.BaseObjectList[0] : Environment.Terrain.Foil);
            obj.Document = this;
            foil.Add(obj);
        }

        public BaseObject FindBaseObjectByGuid(Guid guid)
        {
            return Objects.FirstOrDefault(o => o.ObjectGuid == guid);
        }

        /// <summary>Tells every other object of the document what happened to the sender.</summary>
        public void NotifyObjects(BaseObjectEventArgs args)
        {
            foreach (BaseObject obj in Objects)
                if (obj != args.Sender)
                    obj.Notify(args);
        }
    }

    public static class Application
    {
        public static Document ActiveDocument;
        public static class Settings
        {
            public static class Common { public static bool ShowLineWidth = true; }
        }
    }

    public interface IView
    {
        Document Document { get; }
        /// <summary>The tool that takes the view's points; null when none.</summary>
        Tool ActiveTool { get; set; }
    }

    public enum BaseObjectEventDescription { BaseObjectChanged, BaseObjectDeleted, BaseObjectMoved, BaseObjectRotated }

    public class BaseObjectEventArgs : EventArgs
    {
        public BaseObject Sender;
        public BaseObjectEventDescription Description;
        public object Data;
        public BaseObjectEventArgs(BaseObject sender, BaseObjectEventDescription description, object data) { Sender = sender; Description = description; Data = data; }
    }

    public class BaseObjectEventDataRotated
    {
        public Vector3 Center, Axis;
        public double Angle;
    }

    [Serializable]
    public class BaseProperties : ICloneable
    {
        public virtual object Clone() { return MemberwiseClone(); }
    }

    [Serializable]
    public class BaseObject : ICloneable
    {
        protected Guid objectGuid = Guid.NewGuid();
        protected BasePropertiesCollList objectProps = new BasePropertiesCollList();

        public BaseObject() { }
        public BaseObject(BaseObject source)
        {
            objectGuid = source.objectGuid;
            Name = source.Name;
            Document = source.Document;
            foreach (BaseProperties props in source.objectProps)
                objectProps.Add((BaseProperties)props.Clone());
        }

        public Guid ObjectGuid { get { return objectGuid; } }
        public string Name { get; set; }
        public BFoil Foil { get; internal set; }
        [field: NonSerialized]
        public Document Document { get; set; }
        public BasePropertiesCollList Properties { get { return objectProps; } }

        public virtual void Move(Vector3 offset, bool notify)
        {
            if (notify) Notify(BaseObjectEventDescription.BaseObjectMoved, offset);
        }

        public virtual void Rotate(Vector3 center, Vector3 axis, double angle, bool notify)
        {
            if (notify) Notify(BaseObjectEventDescription.BaseObjectRotated, new BaseObjectEventDataRotated { Center = center, Axis = axis, Angle = angle });
        }

        /// <summary>Data was applied to the object: the document's objects are told it changed.</summary>
        public virtual void OnAppliedData(object data) { Notify(BaseObjectEventDescription.BaseObjectChanged, data); }

        void Notify(BaseObjectEventDescription description, object data)
        {
            Document?.NotifyObjects(new BaseObjectEventArgs(this, description, data));
        }

        internal void Notify(BaseObjectEventArgs args) { OnBaseObjectNotification(args); }
        protected virtual void OnBaseObjectNotification(BaseObjectEventArgs eventArgs) { }

        public virtual string GetTypeName(TypeNameCase nameCase) { return GetType().Name; }
        public virtual object Clone() { return new BaseObject(this) { objectGuid = Guid.NewGuid() }; }
        public virtual object CloneUndo() { return new BaseObject(this); }

        /// <summary>Adds the object's pages to the dialog and returns the pages it holds.</summary>
        public virtual IList AddDialogPages(CyDialogPageArgs args) { return args.PageContainer.PageNodes; }
        public virtual IList PreparePageDialog(CyDialogPageArgs args) { return AddDialogPages(args); }
    }

    public interface IFrontViewRepresentable
    {
        V2D.DisplayList DisplayList { get; }
    }

    public class DefaultFrontViewObject : IFrontViewRepresentable, IDisposable
    {
        public BaseObject Owner;
        public V2D.DisplayList DisplayList { get; set; }
        public DefaultFrontViewObject(BaseObject owner) { Owner = owner; }
        public void DisposeVisualizationObject(bool disposing) { DisplayList = null; }
        public void Dispose() { Owner = null; }
    }
}

namespace Brivelin.CyCore.Collections
{
    public class TypeList : List<Type>
    {
        public TypeList() { }
        public TypeList(int capacity) : base(capacity) { }
    }

    public class BaseObjectCollList : ArrayList { }

    [Serializable]
    public class BasePropertiesCollList : List<BaseProperties>
    {
        public BaseProperties GetTypedObject(Type type) { return this.FirstOrDefault(type.IsInstanceOfType); }
    }
}

namespace Brivelin.CyPlugIn
{
    public interface ICyxObject : IDisposable
    {
        string Name { get; }
        string Description { get; }
        string Author { get; }
        string Version { get; }
    }

    public interface IPlugIn : ICyxObject
    {
        void Initialize(IPlugInHost plugInHost);
    }

    public interface IPlugInHost
    {
        void MenuAddEntry(CyCore.PlugIn.PlugInMenuEntry entry);
    }
}

namespace Brivelin.CyCore.PlugIn
{
    public enum MenuCategories { CYMIC_INTERFACE, CYMIC_TOOLS }
    public enum SubMenuCategories { CMI_TABLE, CMI_SURFACE }
    public delegate void MenuEntryEventHandler(IView view, string menuId);

    public class PlugInMenuEntry
    {
        public CyPlugIn.IPlugIn PlugIn;
        public string Text;
        public MenuCategories Category;
        public SubMenuCategories SubCategory;
        public MenuEntryEventHandler Handler;
        public int ImageIndex;
        public System.Drawing.Image Image;

        public PlugInMenuEntry(CyPlugIn.IPlugIn plugIn, string text, MenuCategories category, SubMenuCategories subCategory, MenuEntryEventHandler handler, int imageIndex, System.Drawing.Image image)
        {
            PlugIn = plugIn; Text = text; Category = category; SubCategory = subCategory; Handler = handler; ImageIndex = imageIndex; Image = image;
        }
    }
}

namespace Brivelin.CyUtil
{
    public class BaseArgumentException : ArgumentException
    {
        public BaseArgumentException(string message) : base(message) { }
    }

    public class BaseArgumentNullException : ArgumentNullException
    {
        public BaseArgumentNullException(string paramName) : base(paramName) { }
        public BaseArgumentNullException(string paramName, string message) : base(paramName, message) { }
    }

    public static class Logging
    {
        public static void Log(object sender, Exception e) { Console.Error.WriteLine(sender.GetType().Name + ": " + e); }
    }
}

namespace Brivelin.CyUtil.Collections
{
    public class BaseList<T> : List<T> { }
}

namespace Brivelin.CyUtil.Configuration
{
    public enum CyConfigCategoryType { Common }

    /// <summary>A named set of configuration values.</summary>
    public class CyConfigCategory
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public T GetValue<T>(string name, T defaultValue) { object v; return values.TryGetValue(name, out v) ? (T)v : defaultValue; }
        public void SetValue(string name, object value) { values[name] = value; }
    }

    public static class GlobalConfig
    {
        public static readonly Categories Categories = new Categories();
        public static string GetCategoryName(CyConfigCategoryType type, object owner) { return type + "." + owner.GetType().FullName; }
    }

    public class Categories
    {
        readonly Dictionary<string, CyConfigCategory> categories = new Dictionary<string, CyConfigCategory>();
        public CyConfigCategory this[string name]
        {
            get
            {
                if (!categories.ContainsKey(name)) categories[name] = new CyConfigCategory();
                return categories[name];
            }
        }
    }
}

namespace Brivelin.CyUtil.IO
{
    public enum CyFileType { Text, EXECUTE, GRAPHIC }

    public class IOPath { public string Path; }

    public class IOFileType
    {
        public List<IOPath> DefaultPaths = new List<IOPath>();
        public List<string> Writers = new List<string>();
    }

    /// <summary>Per file type, the default folder below the program's folder.</summary>
    public static class IOManager
    {
        public static readonly Dictionary<CyFileType, IOFileType> IORegistry = Enum.GetValues(typeof(CyFileType)).Cast<CyFileType>().ToDictionary(t => t, t => new IOFileType
        {
            DefaultPaths = { new IOPath { Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, t.ToString()) } }
        });
    }
}
