/*
 * Records a dropdown's selected index before and after a change and sets it back on undo or redo,
 * after navigating to the recorded menu; nothing happens if the dropdown has been destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffer
{
    public class DropdownBuffer : Base.BufferBase, Base.IBuffer
    {
        private Dropdown dropdown;
        private int prev;
        private int next;

        public DropdownBuffer(Dropdown dropdown, int prev, int next)
        {
            this.dropdown = dropdown;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            SetValue(prev);
        }

        public void Redo()
        {
            SetValue(next);
        }

        private void SetValue(int value)
        {
            if (dropdown)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();
                    // Assigning value lets the Dropdown raise onValueChanged itself when the index
                    // differs, so no handler is invoked by hand here.
                    dropdown.value = value;
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
