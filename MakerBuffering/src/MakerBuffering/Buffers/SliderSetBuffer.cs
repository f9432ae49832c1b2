/*
 * An undo/redo entry for a slider set that stores the values before and after a change. The base
 * constructor runs first and records the menu state, and ChangeMenu restores that state before the
 * value is written. The whole step is skipped when the slider's behaviour has been destroyed.
 * InsideUndoRedo is true for the duration and reset in finally, even if an exception is thrown.
 */
using MakerBuffering.Buffers.Base;
using MakerBuffering.Buffers.Wrapper;
using UnityEngine;

namespace MakerBuffering.Buffers
{
    public class SliderSetBuffer : BufferBase, IBuffer
    {
        private ISliderSet sliderSet;
        private float prev;
        private float next;

        public SliderSetBuffer(ISliderSet sliderSet, float prev, float next)
        {
            this.sliderSet = sliderSet;
            this.prev = prev;
            this.next = next;
        }

        #region From IBuffer

        public void Undo() => SetSliderValue(prev);

        public void Redo() => SetSliderValue(next);

        #endregion

        private void SetSliderValue(float value)
        {
            if(Object.IsNativeObjectAlive(sliderSet.behaviour))
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();
                    sliderSet.SetSliderValue(value);
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
