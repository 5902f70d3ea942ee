/*
 * Keeps a size-limited undo/redo list with a cursor into it. Do drops every entry at or past the
 * cursor, appends, and advances the cursor. Undo and Redo move the cursor one step and return the
 * entry there. PushCurrentState appends without moving the cursor. Setting BufferMaxCount trims
 * the list at once: -1 leaves it unbounded, and 0 empties it and turns Enabled off.
 */
using System;
using System.Collections.Generic;

namespace AutomatGenerator
{
    [Serializable]
    public class HistoryItemException : Exception
    {
        public HistoryItemException()
            : base()
        {
        }
    }

    public class History
    {
        public List<HistoryItem> Buffer { get; set; }
        /// <summary>
        /// After Do this equals Buffer.Count, so AtTop holds; Undo steps it back and returns the
        /// entry it then points at.
        /// </summary>
        public int BufferPosition { get; set; }

        private int _bufferMaxCount;
        public int BufferMaxCount
        {
            get { return _bufferMaxCount; }
            set 
            {
                _bufferMaxCount = value;
                CheckBufferCount();
            }
        }

        public History()
        {
            this.Buffer = new List<HistoryItem>();
            this.BufferPosition = 0;
            this.BufferMaxCount = -1;
        }

        private void CheckBufferCount()
        {
            // -1 is the unbounded setting, so nothing is trimmed.
            if (BufferMaxCount == -1) return;

            if (BufferMaxCount == 0)
            {
                this.Clear();
                return;
            }

            if (BufferMaxCount < Buffer.Count)
            {
                int startIndex, i;

                // At the top only the oldest entries go, until exactly BufferMaxCount remain.
                if (this.AtTop)
                {
                    for (startIndex = this.Buffer.Count - BufferMaxCount, i = 0; i < startIndex; i++) RemoveFirstItem();
                }
                else
                {
                    int currentCout, back;
                    currentCout = Buffer.Count;

                    // Otherwise a window around the cursor is kept. For example, count 10,
                    // position 5 and max 4 give startIndex 3, endIndex 7 and back 10-7-1=2: three
                    // oldest and two newest entries are removed, and the position drops to 2.
                    startIndex = this.BufferPosition - BufferMaxCount / 2;
                    int endIndex = this.BufferPosition + (int)Math.Ceiling((double)BufferMaxCount / 2d);

                    back = currentCout - endIndex - 1;

                    // If one side of the window runs past the list, that shortfall is taken off
                    // the removals on the other side.
                    if(startIndex < 0)
                    {
                        back += startIndex;
                    }

                    if (back < 0)
                    {
                        startIndex += back;
                    }

                    if (startIndex > 0)
                    {
                        for (i = 0; i < startIndex; i++) RemoveFirstItem();
                    }

                    if (back > 0)
                    {
                        for (i = 0; i < back; i++) RemoveLastItem();
                    }

                }
            }
        }

        public bool Enabled
        {
            get { return !(this.BufferMaxCount == 0); }
        }

        public bool CanUndo
        {
            get { return (this.BufferPosition > 0); }
        }

        public bool CanRedo
        {
            // Redo moves to position+1, so an entry must already exist there.
            get { return (this.Buffer.Count > this.BufferPosition + 1); }
        }

        public bool AtTop
        {
            get { return (this.BufferPosition == this.Buffer.Count); }
        }

        public void PushCurrentState(HistoryItem mem)
        {
            // The cursor stays put, so after a later Undo this entry can be reached again through
            // Redo.
            this.Buffer.Add(mem);
        }

        public void Do(HistoryItem mem)
        {
            this.ClearRedo();

            if (this.BufferMaxCount == 0) return;

            // At the cap the oldest entry goes first; RemoveFirstItem lowers the cursor, and the
            // increment below restores it.
            if (this.BufferMaxCount == this.Buffer.Count) RemoveFirstItem();
            
            this.Buffer.Add(mem);
            this.BufferPosition += 1;
        }

        private void RemoveFirstItem()
        {
            this.Buffer.RemoveAt(0);
            this.BufferPosition -= 1;
        }

        private void RemoveLastItem()
        {
            this.Buffer.RemoveAt(this.Buffer.Count - 1);
            // If the removed entry sat at the cursor, the cursor steps back so it still points at
            // an entry.
            if(this.BufferPosition == this.Buffer.Count)
                this.BufferPosition -= 1;
        }

        public void ClearRedo()
        {
            if (this.Buffer.Count > this.BufferPosition)
                this.Buffer.RemoveRange(this.BufferPosition, this.Buffer.Count - this.BufferPosition);
        }

        public HistoryItem Undo()
        {
            if (this.BufferPosition == 0)
                throw new ApplicationException();

            this.BufferPosition -= 1;

            return this.Buffer[this.BufferPosition];
        }

        public HistoryItem Redo()
        {
            this.BufferPosition += 1;

            return this.Buffer[this.BufferPosition];
        }

        public HistoryItem ToStart()
        {
            if (this.BufferPosition == 0)
                throw new ApplicationException();

            this.BufferPosition = 0;

            return this.Buffer[this.BufferPosition];
        }

        public HistoryItem ToEnd()
        {
            // Puts the cursor on the last entry, unlike Do, which leaves it one past the end.
            this.BufferPosition = this.Buffer.Count - 1;

            return this.Buffer[this.BufferPosition];
        }

        public void Clear()
        {
            this.Buffer.Clear();
            this.BufferPosition = 0;
        }
    }

}
