/*
 * Turns symbol files dropped from certain library folders into placement tools, shows and handles
 * hooks on plan arrows, and confirms the closing of a view. A 2D graphics file from one of the
 * listed folders is loaded and wrapped as a frame, legend or plain symbol, and that object is
 * pushed onto the tool stack for placing. Any other file goes to the base insertion. For an
 * FEPArrow, the hook list holds its start, optional angle and end points, and a left click on one
 * of those hooks while no tool is running starts the arrow reshape tool. When the tool stack is
 * empty, a left or middle click pushes a select tool before the mouse-down is passed on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.Hatchures;
using Brivelin.CyCore.Tools;
using Brivelin.CyCore.V2D;
using Brivelin.CyMath;
using Brivelin.CyUtil;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Resources;
using Brivelin.PlugIns.FRWPlan.Tools;

namespace Brivelin.PlugIns.FRWPlan.View
{
	/// <summary>
	/// 2D view map for fire brigade plans, handling the insertion of plan symbols, the hooks of
	/// <see cref="FEPArrow"></see>s and the closing of views.
	/// </summary>
	public class FEPViewMap2D : ViewMap2D
	{
		#region Constructor

	    /// <summary>
        /// Initializes a new instance of the <see cref="FEPViewMap2D"></see> type.
        /// </summary>
        /// <param name="view">The <see cref="IView"></see> used for visualisation.</param>
		/// <param name="viewMan">The <see cref="ViewMan2D"></see> instance this <see cref="ViewMap"></see>
		/// originates from.</param>
        public FEPViewMap2D(IView view, ViewMan2D viewMan) : base(view, viewMan) { }
        #endregion

		#region Methods

        /// <summary>
        /// Starts an FEP Insertion Tool
        /// </summary>
        /// <param name="fileName">The fileName of the FEP-File to insert.</param>
        /// <param name="fileType"></param>
        /// <param name="keyState"></param>
        public override void StartInsertionTool(string fileName, CyFileType fileType, int keyState)
        {
            // Only 2D graphics files are checked against the symbol folders; every other file type
            // goes straight to the base insertion.
            if (fileType == CyFileType.Graphics2D)
            {
                // The match is a plain substring test on the path with a backslash separator, so a
                // file in any subfolder of these folders also matches.
                if (fileName.Contains("1_FR\\Allgemein") || fileName.Contains("1_FR\\Brandschutzzeichen")
                    || fileName.Contains("1_FR\\Feuerwehrplansymbole") || fileName.Contains("1_FR\\Gebotsschilder")
                    || fileName.Contains("1_FR\\Rettungszeichen") || fileName.Contains("1_FR\\Verbotsschilder")
                    || fileName.Contains("1_FR\\Warnschilder") || fileName.Contains("1_FR\\Zeichnungsrahmen")
                    || fileName.Contains("1_FR\\Legenden"))
                {
                    BSymbol sym = null;

                    try
                    {
                        V2DObjectList drawing = null;

                        // The loader is chosen by file extension. If there is no 2D loader, or it
                        // returns null, drawing stays null and no symbol is made.
                        if (IOManager.IORegistry[CyFileType.Graphics2D].FindLoaderByExtension(fileName) is IGraphics2DLoader loader)
                        {
                            drawing = loader.Load(fileName);
                        }

                        if (drawing != null)
                        {
                            // Create Symbol and insert at mouse position
                            if (fileName.Contains("1_FR\\Zeichnungsrahmen"))
                            {
                                // Files from the drawing-frame folder become a frame object; the
                                // next branch makes legend objects, and the final branch makes
                                // plain symbols.
                                sym = new BaseFEPFrame(ViewMan.ViewManDoc, drawing, fileName);
                                Tool tool = new ToolPlaceSymbol(sym, view.Document, view.ActiveFoil, ResourceHelper.GetString("strSymbolSingular"), Tool.ExclusiveMode.Exclusive);
                                // The boolean passed along with the tool is the same in all three
                                // branches.
                                ToolStack.Push(tool, true);
                            }
                            else if (fileName.Contains("1_FR\\Legenden"))
                            {
                                sym = new BaseFEPLegend(ViewMan.ViewManDoc, drawing, fileName);
                                Tool tool = new ToolPlaceSymbol(sym, view.Document, view.ActiveFoil, ResourceHelper.GetString("strSymbolSingular"), Tool.ExclusiveMode.Exclusive);
                                ToolStack.Push(tool, true);
                            }
                            else
                            {
                                sym = new BaseFEPSymbol(ViewMan.ViewManDoc, drawing, fileName);
                                Tool tool = new ToolPlaceSymbol(sym, view.Document, view.ActiveFoil, ResourceHelper.GetString("strSymbolSingular"), Tool.ExclusiveMode.Exclusive);
                                ToolStack.Push(tool, true);
                            }
                        }
                    }
                    catch (System.SystemException ex)
                    {
                        Logging.Log(this, "StartInsertionTool", ex.Message, LoggingType.Error);
                    }

                    // A file from a symbol folder that yields no symbol is not handed to the base
                    // insertion; the drop simply does nothing.
                    if (sym == null)
                        return;

                    // After a tool is pushed, all views are updated and focus moves to this view's
                    // form.
                    viewMan.UpdateAllViews(ViewUpdateReason.AttributeChanged, this);
                    viewForm.Focus();
                    return;
                }
            }

            base.StartInsertionTool(fileName, fileType, keyState);
        }

        /// <summary>
        /// For an FEPArrow, the hooks are the arrow's own defining points rather than the base
        /// hooks; every other object uses the base behaviour.
        /// </summary>
        public override void ShowHooks(BaseObject hookObject)
        {
            // Hooks for FEP-Arrow
            if (hookObject is FEPArrow)
            {
                if (!(hookObject is IReshapeable reshape))
                    return;

                // An arrow that allows none of the point, edge or object reshape kinds gets no
                // hooks.
                if (!reshape.IsModifiableBy(ReshapeModifications.ReshapePoint) &&
                    !reshape.IsModifiableBy(ReshapeModifications.ReshapeEdge) &&
                    !reshape.IsModifiableBy(ReshapeModifications.ReshapeObject))
                    return;

                if (!(reshape.GeometricData is IGeo3D geom)) // if geom is unknown
                    return;

                Plane objectPlane = reshape.ReshapePlane;

                
                // With no reshape plane, the plane tests are skipped and hooks are always shown.
                if (objectPlane != null)
                {
                    Plane viewMapPlane = ViewMan2D.ViewPlane;
                    bool sameNormal = viewMapPlane.Normal.NearEqual(objectPlane.Normal) ||
                                        viewMapPlane.Normal.NearEqual(objectPlane.Normal.Inverted());

                    // In a top-down view (normal along Z), a scalable object is rejected only when
                    // its plane is nearly at right angles to the view. For example, an object
                    // normal of (1,0,0) gives dot 0 and no hooks, while a 45° tilt gives about
                    // 0.71 and hooks are shown. In any other view, the planes must be parallel or
                    // anti-parallel.
                    if (reshape.IsModifiableBy(ReshapeModifications.ReshapeScaleMask)
                        && viewMapPlane.Normal.NearEqual(Vector3.unitZ))
                    {
                        if (!sameNormal)
                        {
                            double dot = viewMapPlane.Normal.DotProduct(objectPlane.Normal);
                            if (dot > -0.15 && dot < 0.15)
                                return;	// if normals are orthogonal, do nothing
                        }

                    }
                    else if (!sameNormal)
                        return;	// if anything else ...
                }

                HookInformation hookInfo = new HookInformation(this, hookObject, geom);

                // Any preset points are discarded, so the hook indices follow the arrow's points:
                // 0 is the start, then the angle point if present, then the end.
                hookInfo.HookPoints2D.Clear();
                hookInfo.HookPoints2D.Add(new Vector2(ViewMan2D.WCtoViewManC(new Vector3(((hookObject.Properties[0] as FEPArrowProperties).StartPoint)))));
                if ((hookObject.Properties[0] as FEPArrowProperties).AnglePoint != null)
                {
                    hookInfo.HookPoints2D.Add(new Vector2(ViewMan2D.WCtoViewManC(new Vector3(((hookObject.Properties[0] as FEPArrowProperties).AnglePoint)))));
                }
                hookInfo.HookPoints2D.Add(new Vector2(ViewMan2D.WCtoViewManC(new Vector3(((hookObject.Properties[0] as FEPArrowProperties).EndPoint)))));
                // An object that already has hook information keeps its first entry, and the new
                // one is dropped.
                if (!this.objHookInfos.ContainsKey(hookObject))
                    this.objHookInfos.Add(hookObject, hookInfo);
            }
            else
                base.ShowHooks(hookObject);
        }

        /// <summary>
        /// Hook picking is tried only when the tool stack is empty.
        /// </summary>
        public override void OnViewClick(object sender, MouseEventArgs e)
        {
            ToolStack currentTools = ToolStack;

            // check for pick hook
            if (currentTools != null && currentTools.IsEmpty)
            {
                Vector2 clickPoint = DCtoViewManC(new System.Drawing.Point(e.X, e.Y));

                HookInformation hookInfo;
                int hookIndex;
                if (this.HookHitTest(clickPoint, out hookInfo, out hookIndex))
                {
                    if (hookInfo != null)
                    {
                        BaseObject obj = hookInfo.BaseObject;

                        // Objects that do not allow point reshaping, and clicks with a button
                        // other than the left one, still return here. A hit on a reshapeable hook
                        // never reaches the selection code below.
                        if (obj is IReshapeable reshape && reshape.IsModifiableBy(ReshapeModifications.ReshapePoint))
                        {
                            // reshape a hook point
                            if (e.Button == MouseButtons.Left)
                            {
                                Tool tool;
                                if (obj is FEPArrow)
                                {
                                    // The hook index chosen above selects which arrow point is
                                    // moved, following the order set in ShowHooks.
                                    tool = new ToolReshapeFEPArrow(obj.Document, obj.Foil, hookInfo, hookIndex, Strings.strChangeArrow);
                                }
                                else
                                {
                                    tool = new ToolReshapeObject(obj.Document, obj.Foil, hookInfo, hookIndex, ResourceHelper.GetString("strUndoPointManipulation"));

                                }
                                obj.Document.ToolStack.Push(tool, true);
                            }

                            return;
                        }

                    }
                }
            }

            currentTools = ToolStack;

            // While the view manager is disabled, the click is dropped entirely, without being
            // passed to any tool.
            if (viewMan != null && !viewMan.ViewManagerEnabled)
                return;

            // Never call base when tool stack is empty, this would enable FRWPLan to move=>Select-Tool

            if (currentTools.IsEmpty)
            {
                // A left click pushes a single-pick select tool, and a middle click pushes a move
                // tool that keeps a copy. A right click pushes nothing.
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
                {
                    if (e.Button == MouseButtons.Left)
                        currentTools.Push(new ToolSelect(view.Document, ToolSelect.BehaviourFlags.SinglePick), true);
                    else if (e.Button == MouseButtons.Middle)
                        currentTools.Push(new ToolSelect(view.Document, ToolSelect.BehaviourFlags.Move | ToolSelect.BehaviourFlags.MoveKeepCopy), true);
                }
            }
            
            // The mouse-down is forwarded after the push, so a tool pushed just above receives
            // this same click.
            currentTools.OnMouseDown(sender, e, this);
        }

        public override void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // && binds tighter than ||, so the prompt appears in three cases. The first is when
            // none of these are closing: the application, the document in the document manager or
            // the loader, this view, or the views wizard. The second is when this view itself is
            // being closed. The third is when the wizard is closing views. So the prompt is
            // skipped only while the application or the document is closing.
            if (!Brivelin.CyCore.Application.MDIParent.IsApplicationClosing && !Brivelin.CyCore.Application.DocManager.IsClosingDocument(view.Document) && !Brivelin.CyCore.Application.DocManager.IsClosingView(view) &&
    !DocumentLoader.IsClosingDocument(view.Document) && !CloseViewsWizard.IsClosingViews || Brivelin.CyCore.Application.DocManager.IsClosingView(view) || CloseViewsWizard.IsClosingViews)
            {
                if (MessageBox.Show(Brivelin.CyCore.Application.MDIWindow, ResourceHelper.GetString("msgWarningViewSpecificData"),
                       Strings.strCloseView, MessageBoxButtons.OKCancel,
                       MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                {
                    // Choosing Cancel keeps the view open. Choosing OK leaves e.Cancel as it was.
                    e.Cancel = true;
                }
            }
        }
    #endregion
    }
}
