/*
 * 2D view map for fire-plan views. It sends DWG files from the plan's symbol library folders to a
 * symbol placement tool, which it pushes on the tool stack. It shows start, angle and end hooks
 * for arrows, and a click on an arrow hook starts the arrow reshape tool, which maps those hook
 * indices back to outline points. Other clicks on an empty tool stack start selection tools.
 * Closing the view may ask for confirmation because view-specific data is lost.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Hatchures;
using Cad.CyCore.Tools;
using Cad.CyCore.V2D;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Dialogs;
using Cad.PlugIns.FRWPlan.Resources;
using Cad.PlugIns.FRWPlan.Tools;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.FRWPlan.View
{
  public class FEPViewMap2D : ViewMap2D
  {
    public FEPViewMap2D( IView view, ViewMan2D viewMan )
      : base( view, viewMan )
    {
    }

    #region Methods

    #region FEP-Instertion

    /// <summary>
    /// Only DWG files whose path contains one of the listed library folders are handled here; every
    /// other file goes to the base insertion.
    /// </summary>
    public override void StartInsertionTool( string fileName, CyFileType fileType, int keyState )
    {
      if( fileType == CyFileType.DWG )
      {
        if( fileName.Contains( "1_FR\\Allgemein" )
          || fileName.Contains( "1_FR\\Brandschutzzeichen" )
            || fileName.Contains( "1_FR\\Feuerwehrplansymbole" )
              || fileName.Contains( "1_FR\\Gebotsschilder" )
                || fileName.Contains( "1_FR\\Rettungszeichen" )
                  || fileName.Contains( "1_FR\\Verbotsschilder" )
                    || fileName.Contains( "1_FR\\Warnschilder" )
                      || fileName.Contains( "1_FR\\Zeichnungsrahmen" )
                        || fileName.Contains( "1_FR\\Legenden" ) )
        {

          BSymbol baseSymbol = null;
          try
          {
            V2DObjectList drawing = null;

            // The loader is looked up by extension from the DWG registry; if there is no 2D
            // loader, nothing is created and the method returns.
            var loader = IOManager.IORegistry[CyFileType.DWG].FindLoaderByExtension( fileName ) as IGraphics2DLoader; //It's a file loader
            if( loader != null )
            {
              drawing = loader.Load( fileName );
            }
            if( drawing != null )
            {
               // The folder decides the object type: frames and legends get their own classes, and
               // all other library folders produce plain symbols.
               if( fileName.Contains( "1_FR\\Zeichnungsrahmen" ) )
               {
                 // A drawing that is not a V2DObjectCollList makes the cast throw; that is a
                 // SystemException, so it is logged below.
                 baseSymbol = new BaseFEPFrame( this.ViewMan.ViewManDoc, (V2DObjectCollList)drawing, fileName );
                 Tool placeSymbolTool = new ToolPlaceSymbol( baseSymbol, this.view.Document,
                   view.ActiveFoil, ResourceHelper.GetString( "strSymbolSingular" ), Tool.ExclusiveMode.None );
                 this.ToolStack.Push( placeSymbolTool );
               }
               else if( fileName.Contains( "1_FR\\Legenden" ) )
               {
                 baseSymbol = new BaseFEPLegend( this.ViewMan.ViewManDoc, (V2DObjectCollList)drawing, fileName );
                 Tool placeSymbolTool = new ToolPlaceSymbol( baseSymbol, this.view.Document,
                   view.ActiveFoil, ResourceHelper.GetString( "strSymbolSingular" ), Tool.ExclusiveMode.None );
                 this.ToolStack.Push( placeSymbolTool );
               }
               else
               {
                 baseSymbol = new BaseFEPSymbol( this.ViewMan.ViewManDoc, (V2DObjectCollList)drawing, fileName ); // objects to be manipulated by different kinds of tools. 
                 Tool placeSymbolTool = new ToolPlaceSymbol( baseSymbol, this.view.Document,
                   view.ActiveFoil, ResourceHelper.GetString( "strSymbolSingular" ), Tool.ExclusiveMode.None );
                 this.ToolStack.Push( placeSymbolTool );
               }
            }
          }
          catch( SystemException ex )
          {
            // Only the message is logged; baseSymbol stays null, and the method then returns
            // without updating views.
            Logging.Log( this, "StartInsertionTool", ex.Message, LoggingType.Error );
          }
          if( baseSymbol == null )
          {
            return;
          }

          // Views learn about the new tool, and the view form takes focus so the placement can
          // start directly.
          this.ViewMan.UpdateAllViews( ViewUpdateReason.AddTool, this );
          viewForm.Focus();
        }

        else
        {
          base.StartInsertionTool( fileName, fileType, keyState );
        }
        return;
      }
      base.StartInsertionTool( fileName, fileType, keyState );
    }
    #endregion
    #endregion

    #region Hooks-Reshaping-Onscreen
    /// <summary>
    /// Arrows get one hook per axis point in view coordinates: start, an optional angle point, then
    /// end.
    /// </summary>
    public override void ShowHooks( BaseObject hookObject )
    {
      // Other objects keep the default hook display.
      if( !( hookObject is FEPArrow ) )
      {
        base.ShowHooks( hookObject );
        return;
      }

      IReshapeable reshapeable = hookObject as IReshapeable;
      if( reshapeable == null )
      {
        return;
      }
      // Hooks are shown only if the object allows moving, inserting or removing points.
      if( !reshapeable.IsModifiableBy( ReshapeModifications.PointMoving )
         && !reshapeable.IsModifiableBy( ReshapeModifications.PointInserting )
           && !reshapeable.IsModifiableBy( ReshapeModifications.PointRemoving ) )
      {
        return;
      }

      IGeo3D geoData = reshapeable.GeometricData;
      if( geoData == null )
      {
        return;
      }

      Plane plane = reshapeable.ReshapePlane;
      if( plane != null )
      {
        Plane viewPlane = this.ViewMan2D.ViewPlane;
        // The plane counts as visible when its normal is parallel or anti-parallel to the view
        // normal.
        var isVisiblePlane = viewPlane.Normal.NearEqual( plane.Normal )
          || viewPlane.Normal.NearEqual( plane.Normal.Inverted() );
        // Z-changeable objects in a Z view stay hookable even on tilted planes, unless the plane
        // is almost edge-on.
        if( reshapeable.IsModifiableBy( ReshapeModifications.PointChangingZ )
          && viewPlane.Normal.NearEqual( Vector3.unitZ ) )
        {
          if( !isVisiblePlane )
          {
            double angleCosine = viewPlane.Normal.DotProduct( plane.Normal );
            // Cosine within ±0.15 means the angle between the normals is about 81° to 99°, so the
            // plane is nearly edge-on and hooks are skipped.
            if( angleCosine > -0.15 && angleCosine < 0.15 )
            {
              return;
            }
          }
        }
        else if( !isVisiblePlane )
        {
          return;
        }
      }

      HookInformation hookInfo = new HookInformation( this, hookObject, geoData );
      // The default hook points are replaced, so indices 0/1/2 match the start/angle/end meaning
      // used by ToolReshapeFEPArrow.
      hookInfo.HookPoints2D.Clear();
      hookInfo.HookPoints2D.Add( new Vector2(
      this.ViewMan2D.WCtoViewManC( new Vector3( ( hookObject.Properties[0] as FEPArrowProperties ).StartPoint ) ) ) );

      // Without an angle point there are two hooks, and index 1 is the end point.
      if( ( hookObject.Properties[0] as FEPArrowProperties ).AnglePoint != null )
      {
        hookInfo.HookPoints2D.Add( new Vector2( this.ViewMan2D.WCtoViewManC(
          new Vector3( ( hookObject.Properties[0] as FEPArrowProperties ).AnglePoint ) ) ) );
      }

      hookInfo.HookPoints2D.Add( new Vector2( this.ViewMan2D.WCtoViewManC( new Vector3(
      ( hookObject.Properties[0] as FEPArrowProperties ).EndPoint ) ) ) );

      // An object that already has hook data keeps it, and the new data is dropped.
      if( !objHookInfos.ContainsKey( hookObject ) )
      {
        objHookInfos.Add( hookObject, hookInfo );
      }
    }
    #endregion
    public override void OnViewClick( object sender, MouseEventArgs e )
    {
      ToolStack toolStack = this.ToolStack;
      // Hook hits are only checked when no tool is active.
      if( toolStack != null && toolStack.IsEmpty )
      {
        // The mouse position is converted to view-manager coordinates, the same space as the hook
        // points.
        Vector2 mousePoint = DCtoViewManC( new Point( e.X, e.Y ) );
        HookInformation hookInformation;
        int hookIndex;
        if( HookHitTest( mousePoint, out hookInformation, out hookIndex ) && hookInformation != null )
        {
          BaseObject baseObject = hookInformation.BaseObject;
          IReshapeable reshapeable = baseObject as IReshapeable;
          // Objects that forbid point moving fall through to normal click handling.
          if( reshapeable != null && reshapeable.IsModifiableBy( ReshapeModifications.PointMoving ) )
          {
            if( e.Button == MouseButtons.Left )
            {
              Tool tool;
              // Arrows get their own reshape tool, which rebuilds the outline; other objects use
              // the generic point reshape.
              if( baseObject is FEPArrow )
              {
                tool = new ToolReshapeFEPArrow( baseObject.Document, baseObject.Foil, hookInformation, hookIndex,
                  Cad.PlugIns.FRWPlan.Resources.Strings.strChangeArrow );
              }
              else
              {
                tool = new ToolReshapeObject( baseObject.Document, baseObject.Foil,
                 hookInformation, hookIndex, ResourceHelper.GetString( "strUndoPointManipulation" ) );
              }
              baseObject.Document.ToolStack.Push( tool );
            }
            // Any button on a movable hook ends click handling here, but only the left button
            // starts a tool.
            return;
          }
        }
      }

      ToolStack toolStack2 = ToolStack;

      // A disabled view manager ignores the click completely.
      if( viewMan != null )
      {
        if( !viewMan.ViewManagerEnabled )
        {
          return;
        }
      }

      // On an empty stack, left starts a move selection and middle starts scrolling, pulling and
      // zooming; other buttons push nothing.
      if( toolStack2.IsEmpty )
      {
        if( e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle )
        {
          if( e.Button == MouseButtons.Left )
          {
            toolStack2.Push( new ToolSelect( this.view.Document, ToolSelect.BehaviourFlags.Move ) );
          }
          else if( e.Button == MouseButtons.Middle )
          {
            toolStack2.Push( new ToolSelect( this.view.Document, ToolSelect.BehaviourFlags.Scroll
              | ToolSelect.BehaviourFlags.Pull | ToolSelect.BehaviourFlags.Zoom ) );
          }
        }
      }
      // The mouse-down always goes to the stack, so a freshly pushed tool gets this first click.
      toolStack2.OnMouseDown( sender, e, this );
    }

    public override void OnClosing( object sender, CancelEventArgs e )
    {
      // The warning appears when this view, or the close-views wizard, closes views, or when no
      // application, document or loader closing is in progress.
      if( !Application.MDIParent.IsApplicationClosing && !Application.DocManager.IsClosingDocument( this.view.Document )
        && !Application.DocManager.IsClosingView( this.view ) && !DocumentLoader.IsClosingDocument( this.view.Document )
          && !CloseViewsWizard.IsClosingViews || ( Application.DocManager.IsClosingView( this.view )
            || CloseViewsWizard.IsClosingViews ) )
      {
        if( MessageBox.Show( Application.MDIWindow, ResourceHelper.GetString( "msgWarningViewSpecificData" ),
          Cad.PlugIns.FRWPlan.Resources.Strings.strCloseView, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation )
            == DialogResult.Cancel )
        {
          // Cancel keeps the view open.
          e.Cancel = true;
        }
      }
    }
  }
}
