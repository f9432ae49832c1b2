/*
 * Records the addition of one accessory slot: undo removes one slot and redo adds one back, each
 * after returning to the recorded menu.
 */
using MoreAccessoriesAI;

namespace MakerBuffering.Buffer.Info
{
    public class AcsAddOneBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// No state beyond the menu position captured by the base constructor is needed.
        /// </summary>
        public AcsAddOneBuffer()
        {

        }

        public void Undo()
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                MoreAccessoriesHelper.RemoveOneSlot();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }

        public void Redo()
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                MoreAccessoriesHelper.AddOneSlot();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
