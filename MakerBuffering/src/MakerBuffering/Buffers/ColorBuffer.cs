/*
 * Stores a picker's color before and after an edit. Undo and Redo pass the stored color to
 * SetColor, which applies it to the color set and then forwards it to that set's update callback.
 */
using CharaCustom;
using MakerBuffering.Buffers.Base;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers
{
    public class ColorBuffer : BufferBase, IBuffer
    {
        private CustomColorSet ccSet;
        private Color prev;
        private Color next;

        public ColorBuffer(CustomColorSet ccSet, Color prev, Color next)
        {
            this.ccSet = ccSet;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            SetColor(prev);
        }

        public void Redo()
        {
            SetColor(next);
        }

        private void SetColor(Color color)
        {
            // If the color set has been destroyed the replay does nothing, and the flag is never
            // raised.
            if (UnityEngine.Object.IsNativeObjectAlive(ccSet))
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();
                    ccSet.SetColor(color);
                    ccSet.actUpdateColor.Invoke(color);
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
