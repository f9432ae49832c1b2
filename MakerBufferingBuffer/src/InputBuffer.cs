/*
 * Records an input field's text before and after an edit and restores it on undo or redo. It also
 * fires the field's end-edit handlers, so the restored text is applied like a finished edit.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace MakerBuffering.Buffer
{
    public class InputBuffer : Base.BufferBase, Base.IBuffer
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
            if (input)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();
                    input.text = value;
                    // Setting text alone does not raise end-edit, so its handlers are invoked by
                    // hand with the field's current text.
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
