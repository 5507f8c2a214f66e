// Test helper: the sample plan opened in the host, and a fire escape plan view made from it with the assistant.
using System.IO;
using System.Linq;

public static class Plan
{
    /// <summary>Opens a fresh copy of the sample plan (the host closes a file that is open already before it opens it again).</summary>
    public static Document Open()
    {
        string copy = Path.Combine(Path.GetTempPath(), "plan-" + Guid.NewGuid().ToString("N") + ".txt");
        File.Copy(Path.Combine(Host.RepoRoot, "stubs", "sample-plan.txt"), copy);
        try { return Host.MainForm.OpenFile(copy); }
        finally { File.Delete(copy); }
    }

    /// <summary>Opens the sample plan and makes a fire escape plan view with the assistant's first values (A4 landscape,
    /// 1:55, German; the assistant keeps what an earlier test chose), then with what <paramref name="edit"/> types.</summary>
    public static IViewMap OpenEscapePlanView(Action<CyWizard> edit = null)
    {
        Open();
        UserInput.AnswerDialog<CyWizard>(() => UserInput.ClickTool("Assistent"), "Fertig stellen", wizard =>
        {
            UserInput.Choose(wizard, "cboPaperSize", "A4");
            UserInput.Choose(wizard, "cboOrientation", "Querformat");
            UserInput.Field<CheckBox>(wizard, "chkScaleEdit").Checked = true;
            UserInput.Field<NumericUpDown>(wizard, "numScale").Value = 55;
            UserInput.Choose(wizard, "cboLanguageSelection", "&Deutsch");
            edit?.Invoke(wizard);
        });
        return Application.ActiveViewMap;
    }

    /// <summary>Places a straight arrow along the corridor with the ribbon tool and ends the tool.</summary>
    public static BaseObject PlaceStraightArrow(IViewMap map)
    {
        UserInput.ClickTool("Gerade Fluchtrichtung");
        UserInput.Click(map, new Vector3(2, 5, 0));
        UserInput.Click(map, new Vector3(12, 5, 0));
        UserInput.Key(map, Keys.Escape);
        return map.ActiveFoil.BaseObjectList.Cast<BaseObject>().Single(o => o.GetType().Name == "FEPArrow");
    }

    /// <summary>Places a bent arrow from the corridor into the second office with the ribbon tool and ends the tool.</summary>
    public static BaseObject PlaceBentArrow(IViewMap map)
    {
        UserInput.ClickTool("Krumme Fluchtrichtung");
        UserInput.Click(map, new Vector3(2, 5, 0));
        UserInput.Click(map, new Vector3(10, 5, 0));
        UserInput.Click(map, new Vector3(10, 8.5, 0));
        UserInput.Key(map, Keys.Escape);
        return map.ActiveFoil.BaseObjectList.Cast<BaseObject>().Single(o => o.GetType().Name == "FEPArrow");
    }

    /// <summary>Places a location marker in the first office with the ribbon tool and ends the tool.</summary>
    public static BaseObject PlaceLocation(IViewMap map)
    {
        UserInput.ClickTool("Position ändern");
        UserInput.Click(map, new Vector3(4, 8, 0));
        UserInput.Key(map, Keys.Escape);
        return map.ActiveFoil.BaseObjectList.Cast<BaseObject>().Single(o => o.GetType().Name == "FEPLocation");
    }

    /// <summary>Types a value into a field of the drawing element defaults (right click on the ribbon group).</summary>
    public static void SetDrawingElementDefault(string field, string value)
    {
        UserInput.ClickTool("Zeichenelemente", MouseButtons.Right);
        CyDialog defaults = System.Windows.Forms.Application.OpenForms.OfType<CyDialog>().Single(f => f.Visible);
        Control editor = UserInput.AllControls(defaults).OfType<NumericEditor>().Single(n => n.Name == field);
        UserInput.AllControls(editor).OfType<TextBox>().Single().Text = value;
        defaults.Close();
    }
}
