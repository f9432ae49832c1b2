/*
 * Records a color change on a maker color control and replays the old or new color on undo or
 * redo, after returning to the recorded menu.
 */
using CharaCustom;
using UnityEngine;

namespace MakerBuffering.Buffer
{
    public class ColorBuffer : Base.BufferBase, Base.IBuffer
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
            // A destroyed or missing control tests false in Unity, and the replay then does
            // nothing.
            if (ccSet)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();
                    ccSet.SetColor(color);
                    // After SetColor changes the control, actUpdateColor is invoked with the same
                    // color so its handlers apply it as well.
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
