/*
 * Records the selected entry index of a selection scroll list and restores it on undo or redo. It
 * then calls the list's onSelect, so the pick is applied as if the user had made it.
 */
using CharaCustom;
using System;
using UnityEngine;

namespace MakerBuffering.Buffer
{
    public class SelectScrollBuffer : Base.BufferBase, Base.IBuffer
    {
        private CustomSelectScrollController ssc;
        private int prev;
        private int next;

        public SelectScrollBuffer(CustomSelectScrollController ssc, int prev, int next)
        {
            this.ssc = ssc;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            SetToggle(prev);
        }

        public void Redo()
        {
            SetToggle(next);
        }

        private void SetToggle(int index)
        {
            if (ssc)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();
                    ssc.SetToggle(index);
                    // onSelect is optional, and selectInfo may be null after SetToggle, so the
                    // callback may receive null.
                    ssc.onSelect?.Invoke(ssc.selectInfo?.info);
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
