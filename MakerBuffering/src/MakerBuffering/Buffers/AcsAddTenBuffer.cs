/*
 * Replays adding ten accessory slots at once: Undo removes ten slots and Redo adds ten back, both
 * through the MoreAccessories helper. Each step first calls the inherited ChangeMenu and runs
 * while the shared static MakerBufferingPlugin.InsideUndoRedo flag is raised.
 */
namespace MakerBuffering.Buffers
{
    /// <summary>
    /// アイテムスロットを増やす処理を保存、復帰させる
    /// </summary>
    public class AcsAddTenBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// 戻す処理
        /// </summary>
        public void Undo()
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                // 必要
                ChangeMenu();

                // アイテムスロットを減らす
                MoreAccessoriesAI.MoreAccessoriesHelper.RemoveTenSlots();
            }
            finally
            {
                // Cleared in finally, so the flag drops even when removing slots throws.
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }

        /// <summary>
        /// やり直しする処理
        /// </summary>
        public void Redo()
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                // 必要
                ChangeMenu();

                // アイテムスロットを増やす
                MoreAccessoriesAI.MoreAccessoriesHelper.AddTenSlots();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }

}
