/*
 * Records a skin color preset pick and replays it by calling the captured click handler with the
 * old or new color on undo or redo, after returning to the recorded menu.
 */
using System;
using UnityEngine;

namespace MakerBuffering.Buffer
{
    public class SkinColorBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// Called on every replay with no null or liveness check.
        /// </summary>
        private Action<Color> onClick;
        private Color prev;
        private Color next;

        public SkinColorBuffer(Action<Color> onClick, Color prev, Color next)
        {
            this.onClick = onClick;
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
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                onClick.Invoke(color);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
