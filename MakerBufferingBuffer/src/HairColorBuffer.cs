/*
 * Records a hair color preset pick and replays it by calling the same click handler with the old
 * or new preset on undo or redo, after returning to the recorded menu.
 */
using CharaCustom;
using System;

namespace MakerBuffering.Buffer
{
    public class HairColorBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// The preset click handler captured when the change was recorded; it is called on every
        /// replay with no null or liveness check.
        /// </summary>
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
                onClick.Invoke(preset);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
