/*
 * Records a single toggle change by keeping only the new state; undo sets the opposite and redo
 * sets the recorded one.
 */
using UnityEngine.UI;

namespace MakerBuffering.Buffer
{
    public class ToggleBuffer : Base.BufferBase, Base.IBuffer
    {
        private Toggle toggle;
        /// <summary>
        /// The state after the change; for example, a recorded true means undo sets false and redo
        /// sets true, which takes the state before as the opposite.
        /// </summary>
        private bool isOn;

        public ToggleBuffer(Toggle toggle, bool isOn)
        {
            this.toggle = toggle;
            this.isOn = isOn;
        }

        public void Undo()
        {
            SetToggle(!isOn);
        }

        public void Redo()
        {
            SetToggle(isOn);
        }

        private void SetToggle(bool isOn)
        {
            if (toggle)
            {
                try
                {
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
