// Part of the stand-in CAD host: stands in for the host's Document: foils with their objects, insert/remove/reshape
// with undo, the view managers showing it, its data objects and tool stack, saving and opening.
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    [Serializable]
    public class Document : ISerializable
    {
        /// <summary>Whether an insert or removal becomes an undo step (the names of both host variants).</summary>
        public enum UndoMode
        {
            Undo,
            Undoable,
            AddAndShow,
            WithErrorNotification,
            NoUndo,
            No,
            Without,
            WithoutUndo,
            DoNotRegisterForUndo,
            Internal,
        }

        private const string KeyFoils = "Document.Foils";
        private const string KeyActiveFoil = "Document.ActiveFoil";
        private const string KeyDataObjects = "Document.DataObjects";
        private const string KeyViewMans = "Document.ViewMans";
        private const string KeyViewFoils = "Document.ViewFoils";

        private readonly List<BFoil> foils = new List<BFoil>();
        private readonly List<CyDialogData> dataObjects = new List<CyDialogData>();
        private readonly List<ViewMan> viewMans = new List<ViewMan>();
        private readonly List<KeyValuePair<ViewMan, BFoil>> loadedViews = new List<KeyValuePair<ViewMan, BFoil>>();
        private readonly ToolStack toolStack;
        private readonly UndoManager undoManager;
        private BFoil activeFoil;
        private bool viewMansEnabled = true;

        // Read by the serialization constructor, taken into the lists by Open once the whole file is read.
        private BFoil[] loadedFoils;
        private CyDialogData[] loadedDataObjects;
        private ViewMan[] loadedViewMans;
        private BFoil[] loadedViewFoils;

        public Document()
        {
            toolStack = new ToolStack(this);
            undoManager = new UndoManager(this);
        }

        protected Document(SerializationInfo info, StreamingContext context) : this()
        {
            // Only references are kept here: objects of the file may not be complete yet.
            loadedFoils = (BFoil[])info.GetValue(KeyFoils, typeof(BFoil[]));
            activeFoil = (BFoil)info.GetValue(KeyActiveFoil, typeof(BFoil));
            loadedDataObjects = (CyDialogData[])info.GetValue(KeyDataObjects, typeof(CyDialogData[]));
            loadedViewMans = (ViewMan[])info.GetValue(KeyViewMans, typeof(ViewMan[]));
            loadedViewFoils = (BFoil[])info.GetValue(KeyViewFoils, typeof(BFoil[]));
        }

        /// <summary>Writes foils (with their objects), the active foil, the data objects and the view managers.</summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            List<ViewMan> savedViewMans = viewMans.Where(v => v.GetType().IsSerializable).ToList();
            info.AddValue(KeyFoils, foils.ToArray());
            info.AddValue(KeyActiveFoil, activeFoil);
            info.AddValue(KeyDataObjects, dataObjects.ToArray());
            info.AddValue(KeyViewMans, savedViewMans.ToArray());
            info.AddValue(KeyViewFoils, savedViewMans.Select(v => v.ViewMap?.ViewFoil).ToArray());
        }

        #region Members

        /// <summary>The document's foils in order.</summary>
        public List<BFoil> Foils => foils;

        /// <summary>The foil new objects go to when no other is given.</summary>
        public BFoil ActiveFoil
        {
            get => activeFoil ?? foils.FirstOrDefault();
            set
            {
                if (value != null && !foils.Contains(value))
                    AddFoil(value);
                activeFoil = value;
            }
        }

        /// <summary>Dialog data kept with the document (saved and loaded with it).</summary>
        public List<CyDialogData> DataObjects => dataObjects;

        /// <summary>The view managers showing this document; whoever opens a view for the document adds its manager.</summary>
        public List<ViewMan> ViewMans => viewMans;

        /// <summary>
        /// After Open: the saved view managers with the foil of their view (a BView2D, or null), for reopening
        /// the views. The view managers are not in <see cref="ViewMans"/> until a view for them is opened.
        /// </summary>
        public IList<KeyValuePair<ViewMan, BFoil>> LoadedViews => loadedViews;

        public ToolStack ToolStack => toolStack;

        public UndoManager DocUndoManager => undoManager;

        /// <summary>The file the document was last saved to or opened from (null for a new document).</summary>
        public string FileName { get; private set; }

        /// <summary>An object was put on a foil.</summary>
        public event EventHandler<BaseObjectEventArgs> ObjectInserted;

        /// <summary>An object was taken off its foil.</summary>
        public event EventHandler<BaseObjectEventArgs> ObjectRemoved;

        /// <summary>An object on a foil was changed.</summary>
        public event EventHandler<BaseObjectEventArgs> ObjectChanged;

        #endregion

        #region Foils and lookup

        /// <summary>Adds a foil (and the objects on it) to the document.</summary>
        public void AddFoil(BFoil foil)
        {
            if (foil == null)
                throw new ArgumentNullException(nameof(foil));
            if (foils.Contains(foil))
                return;
            foils.Add(foil);
            foil.Attach(this, null);
            foreach (BaseObject obj in foil.BaseObjectList)
                obj.Attach(this, foil);
            Changed(ViewUpdateReason.DocumentModified, null);
        }

        /// <summary>The object (or foil) with the GUID, or null.</summary>
        public BaseObject FindBaseObjectByGuid(Guid guid)
        {
            foreach (BFoil foil in foils)
            {
                if (foil.ObjectGuid == guid)
                    return foil;
                foreach (BaseObject obj in foil.BaseObjectList)
                {
                    if (obj.ObjectGuid == guid)
                        return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// The objects of type T: with <paramref name="exactType"/> only objects whose type is T itself, otherwise
        /// also derived types; only on <paramref name="foil"/> if one is given; view-specific objects only with
        /// <paramref name="includeViewSpecific"/>.
        /// </summary>
        public List<T> FindBaseObjectsByType<T>(bool exactType, BFoil foil = null, bool includeViewSpecific = true) where T : BaseObject
        {
            IEnumerable<BFoil> searched = foil != null ? foils.Where(f => f == foil) : foils;
            return searched.SelectMany(f => f.BaseObjectList)
                .OfType<T>()
                .Where(o => !exactType || o.GetType() == typeof(T))
                .Where(o => includeViewSpecific || !o.IsViewSpecific)
                .ToList();
        }

        #endregion

        #region Insert, remove, change

        /// <summary>Puts the object on the foil as one undo step with the given text.</summary>
        public void Insert(BaseObject obj, BFoil foil, string undoText)
        {
            InsertWithUndo(obj, foil, true, undoText);
        }

        /// <summary>Puts the object on the foil; the mode says whether this is an undo step.</summary>
        public void Insert(BaseObject obj, BFoil foil, UndoMode undoMode)
        {
            InsertWithUndo(obj, foil, CreatesUndo(undoMode), null);
        }

        /// <summary>Puts the object on the view map's own foil (or its active foil) as an object of that view only.</summary>
        public void InsertExclusively(BaseObject obj, IViewMap viewMap, UndoMode undoMode)
        {
            if (viewMap == null)
                throw new ArgumentNullException(nameof(viewMap));
            obj.objectViewSpecific = true;
            InsertWithUndo(obj, viewMap.ViewFoil ?? viewMap.ActiveFoil, CreatesUndo(undoMode), null);
        }

        /// <summary>Takes the object off its foil as an undo step.</summary>
        public void Remove(BaseObject obj)
        {
            Remove(obj, UndoMode.Undo);
        }

        public void Remove(BaseObject obj, UndoMode undoMode)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            BFoil foil = FindFoilOf(obj);
            if (foil == null)
                return;
            int index = RemoveInternal(obj);
            if (CreatesUndo(undoMode))
                undoManager.RecordRemove(obj, foil, index, UndoTextFor(obj, null));
        }

        /// <summary>Takes all objects of the list off their foils (one undo step when undoable).</summary>
        public void Remove(BaseObjectCollList objects, UndoMode undoMode)
        {
            if (objects == null)
                throw new ArgumentNullException(nameof(objects));
            bool group = CreatesUndo(undoMode) && objects.Count > 1;
            if (group)
                undoManager.OpenEntry(UndoManager.UndoType.Default, UndoTextFor(objects.FirstOrDefault(), null));
            try
            {
                foreach (BaseObject obj in objects.ToList())
                    Remove(obj, undoMode);
            }
            finally
            {
                if (group)
                    undoManager.CloseEntry();
            }
        }

        /// <summary>Gives the object new geometry (its Reshape) as an undo step if asked, and shows the result.</summary>
        public void ReshapeObject(BaseObject obj, BaseObjectEventDataReshaped reshapeData, bool createUndoEntry)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (createUndoEntry)
                RegisterModification(obj, null);
            obj.Reshape(reshapeData, false);
            obj.UpdateModified(new BaseObjectEventArgs(obj));
            NotifyChanged(obj);
        }

        /// <summary>
        /// Records the object's present state (its CloneUndo) as an undo step, before it is changed. Objects that
        /// are not on a foil of this document have no undo.
        /// </summary>
        public void RegisterModification(BaseObject obj, string undoText)
        {
            if (obj == null || FindFoilOf(obj) == null)
                return;
            if (obj.CloneUndo() is BaseObject snapshot)
                undoManager.RecordModify(snapshot, UndoTextFor(obj, undoText));
        }

        /// <summary>Tells the views that the object has changed.</summary>
        public void NotifyChanged(BaseObject obj)
        {
            if (obj != null)
                ObjectChanged?.Invoke(this, new BaseObjectEventArgs(obj));
            Changed(ViewUpdateReason.DocumentModified, null);
        }

        public bool Undo() => undoManager.Undo();

        public bool Redo() => undoManager.Redo();

        private void InsertWithUndo(BaseObject obj, BFoil foil, bool undoable, string undoText)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            foil = foil ?? ActiveFoil ?? throw new InvalidOperationException("The document has no foil to insert into.");
            // An object lies on one foil only: inserting it again moves it.
            if (FindFoilOf(obj) != null)
                RemoveInternal(obj);
            InsertInternal(obj, foil, -1);
            if (undoable)
                undoManager.RecordInsert(obj, foil, UndoTextFor(obj, undoText));
        }

        private static bool CreatesUndo(UndoMode mode)
        {
            switch (mode)
            {
                case UndoMode.Undo:
                case UndoMode.Undoable:
                case UndoMode.AddAndShow:
                case UndoMode.WithErrorNotification:
                    return true;
                default:
                    return false;
            }
        }

        private static string UndoTextFor(BaseObject obj, string undoText)
        {
            if (!string.IsNullOrEmpty(undoText) || obj == null)
                return undoText ?? string.Empty;
            return obj.GetTypeName(TypeNameCase.Singular);
        }

        private BFoil FindFoilOf(BaseObject obj)
        {
            if (obj.objectFoil != null && foils.Contains(obj.objectFoil) && obj.objectFoil.BaseObjectList.Contains(obj))
                return obj.objectFoil;
            return foils.FirstOrDefault(f => f.BaseObjectList.Contains(obj));
        }

        /// <summary>Puts the object on the foil (at index, or at the end) without undo.</summary>
        internal void InsertInternal(BaseObject obj, BFoil foil, int index)
        {
            if (!foils.Contains(foil))
                AddFoil(foil);
            BaseObjectCollList list = foil.BaseObjectList;
            if (index >= 0 && index <= list.Count)
                list.Insert(index, obj);
            else
                list.Add(obj);
            obj.Attach(this, foil);
            ObjectInserted?.Invoke(this, new BaseObjectEventArgs(obj));
            Changed(ViewUpdateReason.DocumentModified, null);
        }

        /// <summary>Takes the object off its foil without undo; returns its former index (-1 if it was not there).</summary>
        internal int RemoveInternal(BaseObject obj)
        {
            BFoil foil = FindFoilOf(obj);
            if (foil == null)
                return -1;
            int index = foil.BaseObjectList.IndexOf(obj);
            foil.BaseObjectList.RemoveAt(index);
            obj.Attach(this, null);
            ObjectRemoved?.Invoke(this, new BaseObjectEventArgs(obj));
            Changed(ViewUpdateReason.DocumentModified, null);
            return index;
        }

        /// <summary>Puts <paramref name="replacement"/> where <paramref name="current"/> lies (undo of a change).</summary>
        internal void ReplaceInternal(BaseObject current, BaseObject replacement)
        {
            BFoil foil = FindFoilOf(current);
            if (foil == null)
                return;
            int index = foil.BaseObjectList.IndexOf(current);
            foil.BaseObjectList[index] = replacement;
            current.Attach(this, null);
            replacement.Attach(this, foil);
            ObjectRemoved?.Invoke(this, new BaseObjectEventArgs(current));
            ObjectInserted?.Invoke(this, new BaseObjectEventArgs(replacement));
            Changed(ViewUpdateReason.DocumentModified, null);
        }

        #endregion

        #region Views

        /// <summary>
        /// Switches the view managers off (no rebuilding or redrawing) until EnableAllViewMans. Returns true if this
        /// call switched them off, false if they were off already.
        /// </summary>
        public bool DisableAllViewMans(ViewManEnableToggleFlags flags)
        {
            if (!viewMansEnabled)
                return false;
            viewMansEnabled = false;
            foreach (ViewMan viewMan in viewMans)
                viewMan.ViewManagerEnabled = false;
            return true;
        }

        /// <summary>Switches the view managers on again; with <paramref name="update"/> they rebuild and redraw.</summary>
        public void EnableAllViewMans(bool update = true)
        {
            viewMansEnabled = true;
            foreach (ViewMan viewMan in viewMans)
                viewMan.ViewManagerEnabled = true;
            if (update)
                RefreshViews(ViewUpdateReason.DocumentModified, null);
        }

        /// <summary>Lets every view manager rebuild its objects and redraw its views.</summary>
        public void UpdateAllViews(ViewUpdateReason reason, IViewMap viewMap)
        {
            Changed(reason, viewMap);
        }

        /// <summary>After a change: the views are refreshed now, or (while switched off) by EnableAllViewMans.</summary>
        private void Changed(ViewUpdateReason reason, IViewMap viewMap)
        {
            if (viewMansEnabled)
                RefreshViews(reason, viewMap);
        }

        /// <summary>Every view manager rebuilds its objects (ViewMan.UpdateAllViews calls InsertAllObjects) and redraws.</summary>
        private void RefreshViews(ViewUpdateReason reason, IViewMap viewMap)
        {
            // The selection follows its objects through undo and redo (same guid, another instance).
            List<BaseObject> selection = ToolSelect.GetSelection(this);
            for (int i = selection.Count - 1; i >= 0; i--)
            {
                BaseObject current = FindBaseObjectByGuid(selection[i].ObjectGuid);
                if (current == null)
                    selection.RemoveAt(i);
                else
                    selection[i] = current;
            }
            foreach (ViewMan viewMan in viewMans.ToList())
            {
                viewMan.UpdateAllViews(reason, viewMap);
                // Shown hooks are made anew from the selected objects' new geometry.
                foreach (ViewMap2D map in viewMan.OfType<ViewMap2D>().Where(m => m.objHookInfos.Count > 0))
                {
                    map.objHookInfos.Clear();
                    selection.ForEach(map.ShowHooks);
                }
            }
        }

        #endregion

        #region Saving and opening

        /// <summary>Saves the document (binary serialization through the objects' own GetObjectData).</summary>
        public void Save(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new BinaryFormatter().Serialize(stream, this);
            }
            FileName = path;
        }

        /// <summary>
        /// Opens a saved document: reads it through the objects' serialization constructors, then calls
        /// OnDeserialization on every foil and object and afterwards OnDeserializationFinished (for a view's own foil
        /// that has no view yet: once its view is set, see <see cref="BView2D.View"/>).
        /// </summary>
        public static Document Open(string path)
        {
            Document doc;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                BinaryFormatter formatter = new BinaryFormatter { Binder = new LoadedAssembliesBinder() };
                doc = (Document)formatter.Deserialize(stream);
            }
            doc.FileName = path;
            doc.TakeLoadedData();
            return doc;
        }

        /// <summary>After deserialization: fills the lists and runs the objects' loading callbacks.</summary>
        private void TakeLoadedData()
        {
            foreach (BFoil foil in loadedFoils ?? new BFoil[0])
            {
                if (foil == null)
                    continue;
                foils.Add(foil);
                foil.Attach(this, null);
                foreach (BaseObject obj in foil.BaseObjectList)
                    obj.Attach(this, foil);
            }
            foreach (CyDialogData data in loadedDataObjects ?? new CyDialogData[0])
            {
                if (data != null)
                    dataObjects.Add(data);
            }
            ViewMan[] savedViewMans = loadedViewMans ?? new ViewMan[0];
            for (int i = 0; i < savedViewMans.Length; i++)
            {
                if (savedViewMans[i] == null)
                    continue;
                savedViewMans[i].ViewManDoc = this;
                BFoil viewFoil = loadedViewFoils != null && i < loadedViewFoils.Length ? loadedViewFoils[i] : null;
                loadedViews.Add(new KeyValuePair<ViewMan, BFoil>(savedViewMans[i], viewFoil));
            }
            if (activeFoil != null && !foils.Contains(activeFoil))
                activeFoil = null;
            loadedFoils = null;
            loadedDataObjects = null;
            loadedViewMans = null;
            loadedViewFoils = null;

            List<BaseObject> loaded = new List<BaseObject>();
            foreach (BFoil foil in foils)
            {
                loaded.Add(foil);
                loaded.AddRange(foil.BaseObjectList);
            }
            foreach (BaseObject obj in loaded)
                obj.OnDeserialization(this);
            // Dialog data that is an IDeserializationCallback was called by the formatter already.
            foreach (CyDialogData data in dataObjects)
            {
                if (!(data is IDeserializationCallback))
                    data.OnDeserialization(this);
            }
            foreach (BaseObject obj in loaded)
            {
                if (obj is BView2D viewFoil && viewFoil.View == null)
                    viewFoil.DeserializationFinishPending = true;
                else
                    obj.OnDeserializationFinished();
            }
        }

        /// <summary>Finds the types of a file among the loaded assemblies (plug-ins are loaded from their own folder).</summary>
        private sealed class LoadedAssembliesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                return Type.GetType(typeName + ", " + assemblyName, FindAssembly, null, true);
            }

            private static Assembly FindAssembly(AssemblyName name)
            {
                return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name.Name)
                    ?? Assembly.Load(name);
            }
        }

        #endregion
    }
}
