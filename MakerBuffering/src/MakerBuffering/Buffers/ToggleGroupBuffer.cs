/*
 * An undo/redo entry for switching between two toggles. Undo turns prev on and next off, and Redo
 * does the reverse. Unlike the single-toggle entry, ChangeMenu runs even when both toggles are
 * destroyed. Each toggle is checked on its own, and the on write happens before the off write.
 */
using MakerBuffering.Buffers.Base;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers
{
    public class ToggleGroupBuffer : BufferBase, IBuffer
    {
        private Toggle prev;
        private Toggle next;

        public ToggleGroupBuffer(Toggle prev, Toggle next)
        {
            this.prev = prev;
            this.next = next;
        }

        #region From IBuffer

        public void Undo() => SetToggle(prev, next);

        public void Redo() => SetToggle(next, prev);

        #endregion

        private void SetToggle(Toggle tglOn, Toggle tglOff)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;
                ChangeMenu();
                if(Object.IsNativeObjectAlive(tglOn))
                    tglOn.isOn = true;
                if(Object.IsNativeObjectAlive(tglOff))
                    tglOff.isOn = false;
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
