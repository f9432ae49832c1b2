/*
 * Records a switch from one toggle to another and restores it on undo or redo by turning one on
 * and the other off.
 */
using UnityEngine.UI;

namespace MakerBuffering.Buffer
{
    public class ToggleGroupBuffer : Base.BufferBase, Base.IBuffer
    {
        private Toggle prev;
        private Toggle next;

        public ToggleGroupBuffer(Toggle prev, Toggle next)
        {
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            SetToggle(prev, next);
        }

        public void Redo()
        {
            SetToggle(next, prev);
        }

        private void SetToggle(Toggle tglOn, Toggle tglOff)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                // Each toggle is checked on its own, so a missing or destroyed one on either side
                // still lets the other be set; on undo, prev is turned on before next is turned
                // off.
                if (tglOn) tglOn.isOn = true;
                if (tglOff) tglOff.isOn = false;
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
