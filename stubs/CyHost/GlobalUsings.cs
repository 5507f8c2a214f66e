// Stand-in CAD host: the namespaces of the stand-in, visible in every stand-in file.
#if BRIVELIN
global using Brivelin.CyCore;
global using Brivelin.CyCore.Tools;
global using Brivelin.CyCore.Cursors;
global using Brivelin.CyCore.Graphics2D;
global using Brivelin.CyCore.Hatchures;
global using Brivelin.CyCore.V2D;
global using Brivelin.CyCore.Printing;
global using Brivelin.CyGUI.Base;
global using Brivelin.CyGUI.Controls;
global using Brivelin.CyGUI.Drawing;
global using Brivelin.CyMath;
global using Brivelin.CyUtil;
global using Brivelin.CyUtil.Windows.Forms;
global using Brivelin.CyAEC;
global using Brivelin.CyAEC.Model;
#else
global using Cad.CyCore;
global using Cad.CyCore.Tools;
global using Cad.CyCore.Cursors;
global using Cad.CyCore.Graphics2D;
global using Cad.CyCore.Hatchures;
global using Cad.CyCore.V2D;
global using Cad.CyCore.Measurement;
global using Cad.CyGUI.Base;
global using Cad.CyGUI.Controls;
global using Cad.CyGUI.Controls.ColorSelection;
global using Cad.CyGUI.Drawing;
global using Cad.CyMath;
global using Cad.CyMath.Geo3D;
global using Cad.CyUtil;
global using Cad.CyUtil.Windows.Forms;
global using Cad.CyAEC;
#endif
global using System;
global using System.Collections;
global using System.Collections.Generic;
global using System.Drawing;
global using System.Linq;
global using System.Runtime.Serialization;
#if BRIVELIN
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Brivelin.Tests")]
#else
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Cad.Tests")]
#endif
