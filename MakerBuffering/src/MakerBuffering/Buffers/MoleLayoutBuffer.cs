/*
 * Replays a mole's size and position, packed as one Vector4, by pushing each component into its
 * slider; a destroyed mole panel makes the replay a no-op.
 */
using CharaCustom;
using MakerBuffering.Buffers.Base;
using System;
using UnityEngine;

namespace MakerBuffering.Buffers
{
    public class MoleLayoutBuffer : BufferBase, IBuffer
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
            if (UnityEngine.Object.IsNativeObjectAlive(mole))
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();
                    // Packing is x width, y height, z horizontal position, w vertical position;
                    // each slider gets its own SetSliderValue call in that order.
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
