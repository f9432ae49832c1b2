/*
 * Holds a hair color preset before and after an edit and replays it by calling the preset click
 * callback captured at recording time, with InsideUndoRedo raised for the duration.
 */
using CharaCustom;
using MakerBuffering.Buffers.Base;
using System;
using UnityEngine;

namespace MakerBuffering.Buffers
{
    public class HairColorBuffer : BufferBase, IBuffer
    {
        private Action<CustomHairColorPreset.HairColorInfo> onClick;
        private CustomHairColorPreset.HairColorInfo prev;
        private CustomHairColorPreset.HairColorInfo next;

        public HairColorBuffer(Action<CustomHairColorPreset.HairColorInfo> onClick, CustomHairColorPreset.HairColorInfo prev, CustomHairColorPreset.HairColorInfo next)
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

        private void SetColor(CustomHairColorPreset.HairColorInfo preset)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;
                ChangeMenu();
                // The preset is handed to the callback as is; any exception it throws passes out
                // after finally lowers the flag.
                onClick.Invoke(preset);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
