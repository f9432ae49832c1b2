/*
 * Holds a skin color before and after an edit and replays it by calling the click callback
 * captured when the edit was recorded, with InsideUndoRedo raised and lowered again in finally.
 */
using CharaCustom;
using MakerBuffering.Buffers.Base;
using System;
using UnityEngine;

namespace MakerBuffering.Buffers
{
    public class SkinColorBuffer : BufferBase, IBuffer
    {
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
                // Only the callback applies the color; no control is checked or touched here.
                onClick.Invoke(color);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
