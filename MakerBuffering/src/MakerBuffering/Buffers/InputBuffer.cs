/*
 * Stores an input field's text before and after an edit, writes it back on undo or redo, then
 * fires the field's end-edit event.
 */
using MakerBuffering.Buffers.Base;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers
{
    public class InputBuffer : BufferBase, IBuffer
    {
        private InputField input;
        private string prev;
        private string next;

        public InputBuffer(InputField input, string prev, string next)
        {
            this.input = input;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            SetText(prev);
        }

        public void Redo()
        {
            SetText(next);
        }

        private void SetText(string value)
        {
            if (UnityEngine.Object.IsNativeObjectAlive(input))
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();
                    input.text = value;
                    // Setting text raises only onValueChanged, so end-edit is invoked by hand with
                    // m_Text, the field's stored text, which can differ from value when the field
                    // limits or filters input.
                    input.m_OnEndEdit?.Invoke(input.m_Text);
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
