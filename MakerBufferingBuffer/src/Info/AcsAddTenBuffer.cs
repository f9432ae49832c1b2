/*
 * Records the addition of ten accessory slots: undo removes ten slots and redo adds ten back, each
 * after returning to the recorded menu.
 */
using MoreAccessoriesAI;

namespace MakerBuffering.Buffer.Info
{
    public class AcsAddTenBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// No state beyond the menu position captured by the base constructor is needed.
        /// </summary>
        public AcsAddTenBuffer()
        {

        }

        public void Undo()
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                MoreAccessoriesHelper.RemoveTenSlots();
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
                MoreAccessoriesHelper.AddTenSlots();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
