/*
 * Records a face paint layout as one Vector4 and restores it on undo or redo by setting the four
 * paint sliders in turn, after returning to the recorded menu; nothing happens if the paint panel
 * is gone.
 */
using CharaCustom;
using UnityEngine;

namespace MakerBuffering.Buffer
{
    public class PaintLayoutBuffer : Base.BufferBase, Base.IBuffer
    {
        private CvsF_MakeupPaint makeupPaint;
        private Vector4 prev;
        private Vector4 next;

        public PaintLayoutBuffer(CvsF_MakeupPaint makeupPaint, Vector4 prev, Vector4 next)
        {
            this.makeupPaint = makeupPaint;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            SetLayout(prev);
        }

        public void Redo()
        {
            SetLayout(next);
        }

        private void SetLayout(Vector4 layout)
        {
            if (makeupPaint)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();
                    // The vector packs the W, H, X and Y sliders as x, y, z, w; for example (1,
                    // 0.5, 0.25, 0.75) sets W to 1, H to 0.5, X to 0.25 and Y to 0.75.
                    makeupPaint.ssPaintW.SetSliderValue(layout.x);
                    makeupPaint.ssPaintH.SetSliderValue(layout.y);
                    makeupPaint.ssPaintX.SetSliderValue(layout.z);
                    makeupPaint.ssPaintY.SetSliderValue(layout.w);
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
