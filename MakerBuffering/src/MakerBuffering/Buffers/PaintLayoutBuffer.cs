/*
 * Replays a face paint's size and position, kept as one Vector4, by writing each component into
 * the matching slider of the makeup-paint panel. Nothing happens if that panel has been destroyed.
 */
using CharaCustom;
using MakerBuffering.Buffers.Base;
using System;
using UnityEngine;

namespace MakerBuffering.Buffers
{
    public class PaintLayoutBuffer : BufferBase, IBuffer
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
            if (UnityEngine.Object.IsNativeObjectAlive(makeupPaint))
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();
                    // Component order is x width, y height, z horizontal position, w vertical
                    // position, the same packing the mole layout uses. For example, (0.5, 0.5,
                    // 0.2, 0.8) sets W and H to 0.5, X to 0.2 and Y to 0.8.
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
