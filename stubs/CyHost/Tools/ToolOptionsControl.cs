// Part of the stand-in CAD host: stands in for the host's tool options panel, a user control the
// host shows in its tool-options window while its tool is active.
using WF = System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolOptionsControl : WF.UserControl
  {
    public ToolOptionsControl(Tool parentTool)
    {
      ParentTool = parentTool;
    }

    /// <summary>The tool whose options the control shows.</summary>
    public Tool ParentTool { get; }
  }
}
