/*
 * View properties for the plan that add a wall fill, a room fill and a list of room ids to the
 * inherited settings. Both fills default to textured hatches, dark gray for walls and light green
 * for rooms, and the list starts empty. Copying creates new fill objects and a new list.
 * Serialization stores and restores all three under fixed keys, so the key names in GetObjectData
 * and in the serialization constructor must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using Brivelin.CyCore.Hatchures;
using Brivelin.CyGUI.Drawing;

namespace Brivelin.PlugIns.FRWPlan.View
{
  [Serializable]
  public class FEPView2DProperties : View2DProperties
  {
    private bool disposed;
    private HatchFillProperties wallRepresentationFillProperties = new HatchFillProperties(FillStyle.Texture, Color.DarkGray);
    private HatchFillProperties roomRepresentationFillProperties = new HatchFillProperties(FillStyle.Texture, Color.LightGreen);

    private List<Guid> taggedRooms = new List<Guid>();

    public FEPView2DProperties(Boolean isSectionView) : base(isSectionView)
    { }

    /// <summary>
    /// Built from a base View2DProperties, the fills and tagged room list keep their defaults; an
    /// FEPView2DProperties source hands over copies of its own.
    /// </summary>
    public FEPView2DProperties(View2DProperties source) : base(source)
    {
      if (source is FEPView2DProperties fepSource)
      {
        wallRepresentationFillProperties = new HatchFillProperties(fepSource.wallRepresentationFillProperties);
        roomRepresentationFillProperties = new HatchFillProperties(fepSource.roomRepresentationFillProperties);
        taggedRooms = new List<Guid>(fepSource.taggedRooms);
      }
    }

    public FEPView2DProperties(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      wallRepresentationFillProperties = (HatchFillProperties)info.GetValue("wallRepresentationFillProperties", typeof(HatchFillProperties));
      roomRepresentationFillProperties = (HatchFillProperties)info.GetValue("roomRepresentationFillProperties", typeof(HatchFillProperties));
      // Data saved without these keys makes GetValue throw, because SerializationInfo has no
      // default value.
      taggedRooms = (List<Guid>)info.GetValue("taggedRooms", typeof(List<Guid>));
    }

    protected override void Dispose(Boolean disposing)
    {
      try
      {
        // The flag stops a second Dispose from disposing the fills again, while the base Dispose
        // still runs each time through finally.
        if (!disposed)
        {
          if (disposing)
          {
            // Only the fills are disposed; the tagged room list holds plain Guid values.
            if (wallRepresentationFillProperties != null) wallRepresentationFillProperties.Dispose();
            if (roomRepresentationFillProperties != null) roomRepresentationFillProperties.Dispose();
          }
        }

        disposed = true;
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Clone uses the copy constructor, so the clone gets copies of the fills and tagged room list.
    /// </summary>
    public override Object Clone() => new FEPView2DProperties(this);

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue("wallRepresentationFillProperties", wallRepresentationFillProperties);
      info.AddValue("roomRepresentationFillProperties", roomRepresentationFillProperties);
      info.AddValue("taggedRooms", taggedRooms);
    }

    public HatchFillProperties WallRepresentationFillProperties
    {
      get { return wallRepresentationFillProperties; }
      // The setters store the caller's object as it is, so a fill passed in here is disposed
      // together with these properties.
      set { wallRepresentationFillProperties = value; }
    }

    public HatchFillProperties RoomRepresentationFillProperties
    {
      get { return roomRepresentationFillProperties; }
      set { roomRepresentationFillProperties = value; }
    }

    public List<Guid> TaggedRooms
    {
      get { return taggedRooms; }
      // Unlike copying, the getter returns the live list, so the caller's changes show up here.
      set { taggedRooms = value; }
    }
  }
}
