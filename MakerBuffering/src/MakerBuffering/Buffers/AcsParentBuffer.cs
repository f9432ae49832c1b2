/*
 * Restores where the accessory in one slot is attached. The constructor records the selected slot.
 * Load compares the current parent key with the snapshot's and, only when they differ, reattaches
 * the accessory, writes the parent key into the original parts data and refreshes the slot screen.
 * When the keys already match nothing happens, not even a menu change.
 */
using MakerBuffering.Buffers.Info;
using MoreAccessoriesAI;

namespace MakerBuffering.Buffers
{
    /// <summary>
    /// アイテムの取り付け位置を操作を保存、復帰させる
    /// </summary>
    public class AcsParentBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// 取り付け位置を変更するアイテムのスロットの番号
        /// </summary>
        private int slotNo = 0;

        /// <summary>
        /// 操作前の取り付け位置情報
        /// </summary>
        private AcsParentInfo prev = null;

        /// <summary>
        /// 操作後の取り付け位置情報
        /// </summary>
        private AcsParentInfo next = null;


        /// <summary>
        /// アイテムの取り付け位置を操作を保存、復帰させる処理を初期化
        /// </summary>
        /// <param name="prev">変更前の取り付け位置情報</param>
        /// <param name="next">変更後の取り付け位置情報</param>
        public AcsParentBuffer(AcsParentInfo prev, AcsParentInfo next)
        {
            // 取り付け位置を変更するアイテムのスロットの番号を保持
            slotNo = Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.SNo;
            this.prev = prev;
            this.next = next;
        }


        /// <summary>
        /// 戻す処理
        /// </summary>
        public void Undo()
        {
            Load(prev);
        }

        /// <summary>
        /// やり直しする処理
        /// </summary>
        public void Redo()
        {
            Load(next);
        }

        /// <summary>
        /// アイテムの取り付け位置変更の操作を元にする
        /// </summary>
        /// <param name="info">変更前の取り付け位置情報</param>
        public void Load(AcsParentInfo info)
        {
            CharaCustom.CustomBase customBase = Singleton<CharaCustom.CustomBase>.Instance;
            AIChara.ChaControl chaCtrl = customBase.chaCtrl;

            // 現在のキャラのアイテムの情報を取得
            AIChara.ChaFileAccessory.PartsInfo nowAcsParts = MoreAccessoriesHelper.GetNowAcsParts(chaCtrl, slotNo);

            // 取り付け位置が異なる場合のみ処理する
            if (nowAcsParts.parentKey != info.parentKey)
            {
                try
                {
                    // Set only when there is work to do, so the shared flag is untouched on a
                    // no-op replay.
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    // 必要
                    ChangeMenu();

                    // アイテムの取り付け先を変更する処理
                    chaCtrl.ChangeAccessoryParent(slotNo, info.parentKey);

                    // 全体の情報も変更前のパーツ親子情報に更新
                    AIChara.ChaFileAccessory.PartsInfo orgAcsParts = MoreAccessoriesHelper.GetOrgAcsParts(chaCtrl.chaFile, slotNo);
                    // nowAcsParts is read after ChangeAccessoryParent, so the original data
                    // receives whatever parent key the current parts entry holds at this point.
                    orgAcsParts.parentKey = nowAcsParts.parentKey;

                    // 操作画面を変更後にキャラクターデータ全体の情報に更新する
                    Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.UpdateCustomUI();
                }
                finally
                {
                    // Reset in finally, so a failed reattach does not leave the flag raised.
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }

}
