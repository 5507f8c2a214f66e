// Stand-in for the Infragistics WinForms editors the plug-in uses (UltraCheckEditor, UltraOptionSet,
// ValueListItem, UIElementBorderStyle, UltraGroupBox): plain WinForms controls with the members the plug-in calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum UIElementBorderStyle { Default, None, Solid }

    public class ValueListItem
    {
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public CheckState CheckState { get; set; }
        public string ForceApplyResources { get; set; }
        public override string ToString() => DisplayText ?? DataValue?.ToString() ?? "";
    }

    public class ValueListItemsCollection : Collection<ValueListItem>
    {
        public void AddRange(ValueListItem[] items) { foreach (var i in items) Add(i); }
    }
}

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A vertical set of radio buttons, one for each item.</summary>
    public class UltraOptionSet : Panel, ISupportInitialize
    {
        readonly Infragistics.Win.ValueListItemsCollection items = new Infragistics.Win.ValueListItemsCollection();
        int checkedIndex = -1;
        bool initializing;

        public event EventHandler ValueChanged;
        public Infragistics.Win.ValueListItemsCollection Items => items;
        /// <summary>
        /// The border style is stored but never drawn in this stub, unlike Infragistics, which
        /// draws the chosen border.
        /// </summary>
        public Infragistics.Win.UIElementBorderStyle BorderStyle { get; set; }
        public int ItemSpacingVertical { get; set; }

        public int CheckedIndex
        {
            get => checkedIndex;
            set
            {
                if (checkedIndex == value) return;
                checkedIndex = value;
                for (int i = 0; i < Controls.Count; i++)
                    ((RadioButton)Controls[i]).Checked = i == value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit() { initializing = true; }

        /// <summary>
        /// The radio buttons are built only here, so items added after EndInit never show in this
        /// stub, unlike Infragistics, which updates the set when Items change.
        /// </summary>
        public void EndInit()
        {
            initializing = false;
            Controls.Clear();
            int y = 0;
            for (int i = 0; i < items.Count; i++)
            {
                int index = i;
                var rb = new RadioButton { Text = items[i].ToString(), Top = y, Left = 0, AutoSize = true, Checked = i == checkedIndex };
                rb.CheckedChanged += (s, e) => { if (rb.Checked) CheckedIndex = index; };
                Controls.Add(rb);
                y += rb.PreferredSize.Height + ItemSpacingVertical;
            }
        }
    }
}
