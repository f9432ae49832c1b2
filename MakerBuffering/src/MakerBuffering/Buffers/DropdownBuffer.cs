/*
 * Stores a dropdown's selected index before and after an edit and sets it back on undo or redo,
 * skipping the replay when the dropdown object no longer exists.
 */
using MakerBuffering.Buffers.Base;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers
{
    public class DropdownBuffer : BufferBase, IBuffer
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
            if (UnityEngine.Object.IsNativeObjectAlive(dropdown))
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();
                    // The Dropdown value setter raises onValueChanged only when the index differs
                    // from the current one, so listeners on the dropdown run as for a normal pick.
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
