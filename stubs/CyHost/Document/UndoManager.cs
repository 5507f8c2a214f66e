// Part of the stand-in CAD host: stands in for the host's undo manager: undo steps made of inserts, removals and
// changes (CloneUndo snapshots), grouped by OpenEntry/CloseEntry, undone and redone on the document.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    public class UndoManager
    {
        /// <summary>The kind of an undo step (the names of both host variants; all are undone and redone alike).</summary>
        public enum UndoType
        {
            Default,
            Undo,
            Redo,
            UndoRedo,
        }

        private readonly Document document;
        private readonly List<UndoEntry> undoEntries = new List<UndoEntry>();
        private readonly List<UndoEntry> redoEntries = new List<UndoEntry>();
        private UndoEntry openEntry;
        private int openDepth;
        private bool replaying;

        public UndoManager(Document document)
        {
            this.document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #region Grouping

        /// <summary>Starts one undo step; every change until the matching CloseEntry belongs to it. Nests.</summary>
        public void OpenEntry(UndoType type, string text)
        {
            if (openDepth == 0)
                openEntry = new UndoEntry(type, text);
            openDepth++;
        }

        /// <summary>Ends the step begun by OpenEntry; a step without changes is dropped.</summary>
        public void CloseEntry()
        {
            if (openDepth == 0)
                return;
            openDepth--;
            if (openDepth > 0)
                return;
            UndoEntry entry = openEntry;
            openEntry = null;
            if (entry.Actions.Count > 0)
                Commit(entry);
        }

        /// <summary>
        /// Forgets the latest change without undoing it: inside an open step its last change, otherwise the latest
        /// undo step.
        /// </summary>
        public void RemoveOneEntry()
        {
            if (openEntry != null && openEntry.Actions.Count > 0)
                openEntry.Actions.RemoveAt(openEntry.Actions.Count - 1);
            else if (undoEntries.Count > 0)
                undoEntries.RemoveAt(undoEntries.Count - 1);
        }

        #endregion

        #region Undo / redo

        public bool CanUndo => undoEntries.Count > 0 && openEntry == null;

        public bool CanRedo => redoEntries.Count > 0 && openEntry == null;

        /// <summary>Undoes the latest step; false if there is none.</summary>
        public bool Undo()
        {
            if (!CanUndo)
                return false;
            UndoEntry entry = undoEntries[undoEntries.Count - 1];
            undoEntries.RemoveAt(undoEntries.Count - 1);
            Replay(() =>
            {
                for (int i = entry.Actions.Count - 1; i >= 0; i--)
                    entry.Actions[i].Undo(document);
            });
            redoEntries.Add(entry);
            return true;
        }

        /// <summary>Redoes the step undone last; false if there is none.</summary>
        public bool Redo()
        {
            if (!CanRedo)
                return false;
            UndoEntry entry = redoEntries[redoEntries.Count - 1];
            redoEntries.RemoveAt(redoEntries.Count - 1);
            Replay(() =>
            {
                foreach (UndoAction action in entry.Actions)
                    action.Redo(document);
            });
            undoEntries.Add(entry);
            return true;
        }

        private void Replay(Action apply)
        {
            bool disabled = document.DisableAllViewMans(ViewManEnableToggleFlags.None);
            replaying = true;
            try
            {
                apply();
            }
            finally
            {
                replaying = false;
                if (disabled)
                    document.EnableAllViewMans(true);
            }
        }

        #endregion

        #region Recording (called by the document)

        internal void RecordInsert(BaseObject obj, BFoil foil, string text)
        {
            Record(new InsertAction(obj, foil), text);
        }

        internal void RecordRemove(BaseObject obj, BFoil foil, int index, string text)
        {
            Record(new RemoveAction(obj, foil, index), text);
        }

        internal void RecordModify(BaseObject snapshot, string text)
        {
            Record(new ModifyAction(snapshot), text);
        }

        private void Record(UndoAction action, string text)
        {
            if (replaying)
                return;
            if (openEntry != null)
            {
                openEntry.Actions.Add(action);
                return;
            }
            UndoEntry entry = new UndoEntry(UndoType.Default, text);
            entry.Actions.Add(action);
            Commit(entry);
        }

        private void Commit(UndoEntry entry)
        {
            undoEntries.Add(entry);
            redoEntries.Clear();
        }

        #endregion

        #region Steps and actions

        private sealed class UndoEntry
        {
            public UndoEntry(UndoType type, string text)
            {
                Type = type;
                Text = text ?? string.Empty;
            }

            public UndoType Type { get; }
            public string Text { get; }
            public List<UndoAction> Actions { get; } = new List<UndoAction>();
        }

        /// <summary>One change. Objects are found again by GUID, since undoing a change swaps object instances.</summary>
        private abstract class UndoAction
        {
            public abstract void Undo(Document document);
            public abstract void Redo(Document document);
        }

        private sealed class InsertAction : UndoAction
        {
            private BaseObject obj;
            private readonly BFoil foil;

            public InsertAction(BaseObject obj, BFoil foil)
            {
                this.obj = obj;
                this.foil = foil;
            }

            public override void Undo(Document document)
            {
                BaseObject current = document.FindBaseObjectByGuid(obj.ObjectGuid);
                if (current == null)
                    return;
                document.RemoveInternal(current);
                obj = current;
            }

            public override void Redo(Document document)
            {
                document.InsertInternal(obj, foil, -1);
            }
        }

        private sealed class RemoveAction : UndoAction
        {
            private BaseObject obj;
            private readonly BFoil foil;
            private readonly int index;

            public RemoveAction(BaseObject obj, BFoil foil, int index)
            {
                this.obj = obj;
                this.foil = foil;
                this.index = index;
            }

            public override void Undo(Document document)
            {
                document.InsertInternal(obj, foil, index);
            }

            public override void Redo(Document document)
            {
                BaseObject current = document.FindBaseObjectByGuid(obj.ObjectGuid);
                if (current == null)
                    return;
                document.RemoveInternal(current);
                obj = current;
            }
        }

        /// <summary>A change: holds the other state of the object and swaps it with the document's instance.</summary>
        private sealed class ModifyAction : UndoAction
        {
            private BaseObject other;

            public ModifyAction(BaseObject snapshot)
            {
                other = snapshot;
            }

            public override void Undo(Document document) => Swap(document);

            public override void Redo(Document document) => Swap(document);

            private void Swap(Document document)
            {
                BaseObject current = document.FindBaseObjectByGuid(other.ObjectGuid);
                if (current == null)
                    return;
                document.ReplaceInternal(current, other);
                other = current;
            }
        }

        #endregion
    }
}
