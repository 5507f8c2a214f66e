// Test helper: what a user does in the host program — clicking ribbon tools, answering a modal dialog, and
// pressing the mouse in a view window (the events go to the view's own control, as from the window system).
using System.Drawing;
using System.Linq;
using System.Reflection;

public static class UserInput
{
    public static void ClickTool(string name, MouseButtons button = MouseButtons.Left)
    {
        ToolStripItem item = Host.MainForm.RibbonStrips.SelectMany(s => s.Items.Cast<ToolStripItem>())
            .SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? d.DropDownItems.Cast<ToolStripItem>() : new ToolStripItem[0]))
            .Single(i => i.Text == name);
        if (button == MouseButtons.Left)
            item.PerformClick();
        else
            Raise(item, "OnMouseUp", new MouseEventArgs(button, 1, 0, 0, 0));
    }

    public static void ClickMenu(string menu, string item) =>
        ((ToolStripMenuItem)Host.MainForm.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(m => m.Text == menu)
            .DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item)).PerformClick();

    /// <summary>Runs <paramref name="open"/>, which shows a modal form of type T, and presses that form's button
    /// once the form has stood open for a moment (its own start-up may pump messages before its modal loop).</summary>
    public static void AnswerDialog<T>(Action open, string button, Action<T> edit = null) where T : Form
    {
        int ticksOpen = 0;
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
            if (form == null || ++ticksOpen < 10) return;
            timer.Stop();
            edit?.Invoke(form);
            AllControls(form).OfType<Button>().Single(b => b.Text == button).PerformClick();
        };
        timer.Start();
        try { open(); } finally { timer.Dispose(); }
    }

    public static void Click(IViewMap viewMap, Vector3 world, MouseButtons button = MouseButtons.Left)
    {
        Point p = ((IViewMapGeo)viewMap).WCtoDC(world);
        var args = new MouseEventArgs(button, 1, p.X, p.Y, 0);
        Raise(viewMap.ViewControl, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
        Raise(viewMap.ViewControl, "OnMouseDown", args);
        Raise(viewMap.ViewControl, "OnMouseUp", args);
    }

    /// <summary>Moves the mouse over the view, and the view paints (with the running tool's preview).</summary>
    public static void Move(IViewMap viewMap, Vector3 world)
    {
        Point p = ((IViewMapGeo)viewMap).WCtoDC(world);
        Raise(viewMap.ViewControl, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
        viewMap.ViewControl.Refresh();
    }

    public static void Drag(IViewMap viewMap, Vector3 from, Vector3 to, MouseButtons button)
    {
        Point start = ((IViewMapGeo)viewMap).WCtoDC(from), end = ((IViewMapGeo)viewMap).WCtoDC(to);
        Raise(viewMap.ViewControl, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, start.X, start.Y, 0));
        Raise(viewMap.ViewControl, "OnMouseDown", new MouseEventArgs(button, 1, start.X, start.Y, 0));
        Raise(viewMap.ViewControl, "OnMouseMove", new MouseEventArgs(button, 0, end.X, end.Y, 0));
        Raise(viewMap.ViewControl, "OnMouseUp", new MouseEventArgs(button, 1, end.X, end.Y, 0));
    }

    /// <summary>Drops a file from the file manager onto the view.</summary>
    public static void Drop(IViewMap viewMap, string file)
    {
        var data = new DataObject(DataFormats.FileDrop, new[] { file });
        Raise(viewMap.ViewControl, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
    }

    public static void Key(IViewMap viewMap, Keys key) =>
        Raise(viewMap.ViewForm, "OnKeyDown", new KeyEventArgs(key));

    /// <summary>The control of a form with that name.</summary>
    public static T Field<T>(Control form, string name) where T : Control =>
        AllControls(form).OfType<T>().Single(c => c.Name == name);

    /// <summary>Chooses the first item of a combo box that starts with <paramref name="item"/>.</summary>
    public static void Choose(Control form, string combo, string item)
    {
        ComboBox box = Field<ComboBox>(form, combo);
        box.SelectedIndex = box.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith(item));
    }

    /// <summary>Clicks a control that reacts to a click anywhere on it.</summary>
    public static void Press(Control control) => Raise(control, "OnClick", EventArgs.Empty);

    /// <summary>Ticks the check box in the first column of a grid row.</summary>
    public static void Tick(DataGridView grid, int row)
    {
        grid.Rows[row].Cells[0].Value = true;
        Raise(grid, "OnCellContentClick", new DataGridViewCellEventArgs(0, row));
    }

    /// <summary>The control with that text in the tool-options panel.</summary>
    public static T OptionsControl<T>(string text) where T : Control =>
        AllControls(Host.MainForm.ToolOptionsControl).OfType<T>().Single(c => c.Text == text);

    public static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

    static void Raise(object target, string method, EventArgs args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null)
            .Invoke(target, new object[] { args });
}
