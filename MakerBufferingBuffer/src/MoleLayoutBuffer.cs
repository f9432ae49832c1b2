/*
 * Records the mole layout as one Vector4 and restores it on undo or redo by setting the four mole
 * sliders in turn, after returning to the recorded menu.
 */
using CharaCustom;
using UnityEngine;

namespace MakerBuffering.Buffer
{
    public class MoleLayoutBuffer : Base.BufferBase, Base.IBuffer
    {
        private CvsF_Mole mole;
        private Vector4 prev;
        private Vector4 next;

        public MoleLayoutBuffer(CvsF_Mole mole, Vector4 prev, Vector4 next)
        {
            this.mole = mole;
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
            if (mole)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();
                    // The vector packs the W, H, X and Y sliders as x, y, z, w; for example (0.2,
                    // 0.3, 0.5, 0.6) sets W to 0.2, H to 0.3, X to 0.5 and Y to 0.6.
                    mole.ssMoleW.SetSliderValue(layout.x);
                    mole.ssMoleH.SetSliderValue(layout.y);
                    mole.ssMoleX.SetSliderValue(layout.z);
                    mole.ssMoleY.SetSliderValue(layout.w);
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
