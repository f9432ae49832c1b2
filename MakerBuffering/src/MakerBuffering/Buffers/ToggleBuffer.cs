/*
 * An undo/redo entry for a single toggle, where isOn is the state after the change. Undo writes
 * the opposite state and Redo writes the stored one. Nothing happens if the toggle is destroyed.
 */
using MakerBuffering.Buffers.Base;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers
{
    public class ToggleBuffer : BufferBase, IBuffer
    {
        private Toggle toggle;
        private bool isOn;

        public ToggleBuffer(Toggle toggle, bool isOn)
        {
            this.toggle = toggle;
            this.isOn = isOn;
        }

        #region From IBuffer

        public void Undo() => SetToggle(!isOn);

        public void Redo() => SetToggle(isOn);

        #endregion

        private void SetToggle(bool isOn)
        {
            if(Object.IsNativeObjectAlive(toggle))
            {
                try
                {
                    // Set before ChangeMenu and cleared in finally, so the flag covers both the
                    // menu change and the toggle write.
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();
                    toggle.isOn = isOn;
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
