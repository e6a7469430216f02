/*
 * Keeps a linear undo/redo history of caller-supplied action pairs and tracks whether the current
 * position matches the last save. currentIndex points at the last applied item, with -1 meaning
 * none. savedIndex holds the position at the last SaveInvoke: -1 for a save at the empty history,
 * -2 when no reachable position is saved. Each change raises Changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiProfiles
{
    internal class UndoManager
    {
        private class HistoryItem
        {
            public string Caption { get; private set; }
            public Action Undo { get; private set; }
            public Action Redo { get; private set; }
            public HistoryItem(string caption, Action undo, Action redo)
            {
                Caption = caption;
                Undo = undo;
                Redo = redo;
            }
        }

        private int currentIndex = -1, savedIndex = -2;
        private readonly List<HistoryItem> items = new List<HistoryItem>();

        public event EventHandler Changed;
        private void OnChanged()
        {
            if (Changed != null) Changed(this, new EventArgs());
        }

        public bool CanUndo { get { return currentIndex >= 0; } }
        public bool CanRedo { get { return items.Count > 0 && currentIndex < items.Count - 1; } }

        public string CaptionUndo { get { if (!CanUndo) return null; return items[currentIndex].Caption; } }
        public string CaptionRedo { get { if (!CanRedo) return null; return items[currentIndex + 1].Caption; } }
        public bool Saved { get { return currentIndex == savedIndex; } }

        /// <summary>
        /// If the undo action throws, the history is cleared and marked unsaved, and the exception
        /// is rethrown.
        /// </summary>
        public void Undo()
        {
            if (!CanUndo) return;
            try
            {
                items[currentIndex].Undo();
            }
            catch
            {
                Clear(false);
                throw;
            }
            currentIndex--;
            OnChanged();
        }

        /// <summary>
        /// Advances before running the redo action; a failure clears the history, as in Undo.
        /// </summary>
        public void Redo()
        {
            if (!CanRedo) return;
            currentIndex++;
            try
            {
                items[currentIndex].Redo();
            }
            catch
            {
                Clear(false);
                throw;
            }
            OnChanged();
        }

        public void Add(string caption, Action undo, Action redo)
        {
            int ix = currentIndex + 1;
            if (ix < items.Count)
                items.RemoveRange(ix, items.Count - ix);
            items.Add(new HistoryItem(caption, undo, redo));
            // A save point inside the discarded redo tail is no longer reachable. Example: three
            // items, currentIndex 0, savedIndex 2; Add removes items 1 and 2, sets savedIndex to
            // -2 and currentIndex to 1.
            if (savedIndex > currentIndex)
                savedIndex = -2;
            currentIndex++;
            OnChanged();
        }

        /// <summary>
        /// bSaved true marks the empty history as saved, since savedIndex -1 then equals
        /// currentIndex.
        /// </summary>
        public void Clear(bool bSaved)
        {
            items.Clear();
            currentIndex = -1;
            savedIndex = bSaved ? -1 : -2;
            OnChanged();
        }

        public void SaveInvoke()
        {
            savedIndex = currentIndex;
            OnChanged();
        }
    }
}
