/*
 * Records a slider value before and after a change and restores it on undo or redo through an
 * ISliderSet. The maker's own slider sets and API-built ones therefore replay the same way.
 */
using MakerBuffering.Buffer.Wrapper;

namespace MakerBuffering.Buffer
{
    public class SliderSetBuffer : Base.BufferBase, Base.IBuffer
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

        public void Undo()
        {
            SetSliderValue(prev);
        }

        public void Redo()
        {
            SetSliderValue(next);
        }

        private void SetSliderValue(float value)
        {
            // The behaviour that owns the slider serves as the liveness check; once it is
            // destroyed, the replay does nothing.
            if (sliderSet.behaviour)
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
