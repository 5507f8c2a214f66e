// Part of the stand-in CAD host: stands in for the host's document manager (open documents, view windows, view events)
// and its document loader.
using System.IO;
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>The open documents and their view windows; tells plug-ins about new and activated views.</summary>
    public class DocManager
    {
        private readonly List<Document> documents = new List<Document>();
        private readonly List<IView> views = new List<IView>();
        private readonly Dictionary<Form, IView> viewWindows = new Dictionary<Form, IView>();
        private readonly HashSet<Document> closingDocuments = new HashSet<Document>();
        private readonly HashSet<IView> closingViews = new HashSet<IView>();

        public event ViewEventHandler ActiveViewChanged;
        public event ViewEventHandler ViewCreated;
        public event DocumentEventHandler DocumentLoaded;


        private IView activeView;

        /// <summary>The view of the active window, or null. Setting it does not raise ActiveViewChanged.</summary>
        public IView ActiveView
        {
            get => activeView;
            set
            {
                activeView = value;
                if (value != null)
                    ActiveDocument = value.Document;
            }
        }

        /// <summary>The document of the active view, or the document opened last.</summary>
        public Document ActiveDocument { get; private set; }

        /// <summary>Adds an opened document (once) and makes it the active document when no view is active.</summary>
        public void AddDocument(Document document)
        {
            if (document == null)
                throw new BaseArgumentNullException("document");
            if (!documents.Contains(document))
                documents.Add(document);
            if (ActiveView == null)
                ActiveDocument = document;
        }

        /// <summary>Tells the plug-ins that a document has been opened.</summary>
        public void OnDocumentLoaded(Document document) => DocumentLoaded?.Invoke(new DocumentEventArgs(document));

        /// <summary>Opens a plan (top) view window of the document.</summary>
        public IView NewView(Document document)
        {
            ViewManTopView viewMan = new ViewManTopView(document, Matrix4.identityMatrix);
            return NewCustomView(document, viewMan, null, null, null);
        }

        /// <summary>
        /// Opens a view window: its view map is `viewMan.CreateViewMap(view)` and its view foil the given BView2D.
        /// New objects of the view go to the active foil (if it belongs to the document), else to the document's ActiveFoil.
        /// </summary>
        public IView NewCustomView(Document document, ViewMan viewMan, BView2D viewFoil, object parentView, object bounds)
        {
            if (document == null)
                throw new BaseArgumentNullException("document");
            if (viewMan == null)
                throw new BaseArgumentNullException("viewMan");
            AddDocument(document);

            BFoil activeFoil = Application.ActiveFoil;
            if (activeFoil == null || activeFoil.Document != document || activeFoil is BView2D)
                activeFoil = document.ActiveFoil;

            View view = new View(document, activeFoil);
            IViewMap viewMap = viewMan is ViewManTopView topView
                ? topView.CreateViewMap(view)
                : throw new BaseArgumentException("The view manager cannot create view maps: " + viewMan.GetType().Name);
            view.ViewMap = viewMap;
            if (viewFoil != null)
            {
                if (!document.Foils.Contains(viewFoil))
                    document.AddFoil(viewFoil);
                if (viewMap is ViewMap map)
                    map.ViewFoil = viewFoil;
            }
            if (!document.ViewMans.Contains(viewMan))
                document.ViewMans.Add(viewMan);

            // A view foil's 2D properties give the view its scale and its window's title.
            View2DProperties viewProps = viewFoil?.Properties.OfType<View2DProperties>().FirstOrDefault();
            if (viewProps != null)
                viewMan.Scale = viewProps.Scale;
            viewMan.InsertAllObjects();
            string title = string.IsNullOrEmpty(viewProps?.ObjectName) ? viewFoil?.Name : viewProps.ObjectName;
            ViewWindow window = new ViewWindow(viewMap) { Text = title ?? ("Draufsicht - " + activeFoil?.Name) };
            if (viewFoil != null)
                viewFoil.View = view;
            views.Add(view);
            viewWindows[window] = view;
            window.FormClosed += (sender, e) => OnViewClosed(window, view);
            if (Application.MainForm != null && !Application.MainForm.IsDisposed)
                window.MdiParent = Application.MainForm;
            window.Show();
            if (window.MdiParent == null)
                SetActiveView(view);

            ViewCreated?.Invoke(new ViewEventArgs(view));
            viewMap.UpdateView(ViewUpdateReason.Full, viewMap);
            return view;
        }

        /// <summary>True while the host closes the document (all its views).</summary>
        public bool IsClosingDocument(Document document) => document != null && closingDocuments.Contains(document);

        /// <summary>True while the host closes the view's window.</summary>
        public bool IsClosingView(IView view) => view != null && closingViews.Contains(view);

        /// <summary>The view shown by a window, or null.</summary>
        public IView FindView(Form window) => window != null && viewWindows.TryGetValue(window, out IView view) ? view : null;

        /// <summary>The window showing a view, or null.</summary>
        public Form FindWindow(IView view) => viewWindows.FirstOrDefault(pair => pair.Value == view).Key;

        /// <summary>Makes the view active and tells the plug-ins, if it was not active (a null view: no view is active).</summary>
        public void SetActiveView(IView view)
        {
            if (view == ActiveView)
                return;
            ActiveView = view;
            RaiseActiveViewChanged(view);
        }

        /// <summary>Tells the plug-ins that the view is now the active one.</summary>
        public void RaiseActiveViewChanged(IView view) => ActiveViewChanged?.Invoke(new ViewEventArgs(view));

        /// <summary>Closes the view's window; false when the closing was cancelled.</summary>
        public bool CloseView(IView view)
        {
            Form window = FindWindow(view);
            if (window == null)
                return true;
            closingViews.Add(view);
            try
            {
                window.Close();
            }
            finally
            {
                closingViews.Remove(view);
            }
            return !views.Contains(view);
        }

        /// <summary>Closes all windows of a document and forgets it (unless a window refuses to close).</summary>
        public void CloseDocument(Document document)
        {
            closingDocuments.Add(document);
            try
            {
                foreach (IView view in views.Where(v => v.Document == document).ToList())
                    CloseView(view);
                if (views.Any(v => v.Document == document))
                    return;
                documents.Remove(document);
                if (ActiveDocument == document)
                    ActiveDocument = ActiveView?.Document ?? documents.LastOrDefault();
            }
            finally
            {
                closingDocuments.Remove(document);
            }
        }

        /// <summary>Marks every document as closing (the application is closing) or, after a cancel, not closing.</summary>
        internal void SetAllDocumentsClosing(bool closing)
        {
            closingDocuments.Clear();
            if (closing)
                closingDocuments.UnionWith(documents);
        }

        private void OnViewClosed(Form window, IView view)
        {
            viewWindows.Remove(window);
            views.Remove(view);
            ViewMan viewMan = view.ViewMap?.ViewMan;
            viewMan?.Remove(view.ViewMap);
            if (viewMan != null && viewMan.Count == 0)
                view.Document?.ViewMans.Remove(viewMan);
            if (ActiveView == view)
            {
                Form next = Application.MainForm?.ActiveMdiChild;
                SetActiveView(next != null && next != window ? FindView(next) : views.LastOrDefault());
            }
        }
    }

    /// <summary>Opens plan files and saved documents into view windows.</summary>
    public static class DocumentLoader
    {
        private static readonly Dictionary<Document, string> paths = new Dictionary<Document, string>();
        private static readonly HashSet<Document> closing = new HashSet<Document>();

        /// <summary>
        /// Opens a plan text file (see PlanFile) or a saved document, opens its views and raises DocumentLoaded.
        /// A file that is already open is closed first and opened again.
        /// </summary>
        public static Document Open(string path)
        {
            string fullPath = System.IO.Path.GetFullPath(path);
            foreach (Document open in paths.Where(p => string.Equals(p.Value, fullPath, StringComparison.OrdinalIgnoreCase)).Select(p => p.Key).ToList())
            {
                closing.Add(open);
                try
                {
                    Application.DocManager.CloseDocument(open);
                }
                finally
                {
                    closing.Remove(open);
                }
                paths.Remove(open);
            }

            Document document = PlanFile.IsPlanFile(fullPath) ? PlanFile.Open(fullPath) : Document.Open(fullPath);
            paths[document] = fullPath;
            Application.DocManager.AddDocument(document);
            // A saved document reopens its saved views; a plan (or a document without views) gets a plan view.
            List<KeyValuePair<ViewMan, BFoil>> savedViews = document.LoadedViews.ToList();
            document.LoadedViews.Clear();
            foreach (KeyValuePair<ViewMan, BFoil> saved in savedViews)
                Application.DocManager.NewCustomView(document, saved.Key, saved.Value as BView2D, null, null);
            if (savedViews.Count == 0)
                Application.DocManager.NewView(document);
            Application.DocManager.OnDocumentLoaded(document);
            return document;
        }

        /// <summary>Saves the document (binary) and remembers the path.</summary>
        public static void Save(Document document, string path)
        {
            string fullPath = System.IO.Path.GetFullPath(path);
            document.Save(fullPath);
            paths[document] = fullPath;
        }

        /// <summary>The file the document was opened from or saved to, or null.</summary>
        public static string GetPath(Document document) => document != null && paths.TryGetValue(document, out string path) ? path : null;

        /// <summary>True while the loader closes the document to open its file again.</summary>
        public static bool IsClosingDocument(Document document) => document != null && closing.Contains(document);
    }
}
