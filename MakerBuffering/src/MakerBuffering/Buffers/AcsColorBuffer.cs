/*
 * Restores the colour settings of one accessory slot from a serialized snapshot. The constructor
 * records the slot selected in the accessory screen, and Undo or Redo pass the before or after
 * snapshot to Load. Load deserializes the MessagePack bytes into the slot's colour array, repaints
 * the accessory and refreshes the screen. Hair-type accessories and slots with no CmpAccessory are
 * left unchanged.
 */
using MakerBuffering.Buffers.Info;
using MessagePack;

namespace MakerBuffering.Buffers
{
    /// <summary>
    /// アイテムの色操作を保存、復帰させる
    /// </summary>
    public class AcsColorBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// 操作されるスロットの番号
        /// </summary>
        public int slotNo = 0;

        /// <summary>
        /// 操作前の色情報
        /// </summary>
        private AcsColorInfo prev = null;

        /// <summary>
        /// 操作後の色情報
        /// </summary>
        private AcsColorInfo next = null;


        /// <summary>
        /// アイテムの色操作を保存、復帰させる処理を初期化
        /// </summary>
        /// <param name="prev">変更前の色情報</param>
        /// <param name="next">変更後の色情報</param>
        public AcsColorBuffer(AcsColorInfo prev, AcsColorInfo next)
        {
            // 操作されるスロットの番号を保持
            slotNo = Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.SNo;
            // slotNo was captured from the current UI selection above, so a later replay hits this
            // slot whichever slot is selected at that time.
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
        /// アイテムの色操作の情報を元にする
        /// </summary>
        /// <param name="info">色設定の情報</param>
        public void Load(AcsColorInfo info)
        {
            AIChara.ChaControl chaCtrl = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl;

            // MoreAccessoryのSlot1以降では次のCmpAccessoryがない場合はnullになる
            AIChara.CmpAccessory cmpAccessory = MoreAccessoriesAI.MoreAccessoriesHelper.GetCmpAccessory(chaCtrl, slotNo);

            // 且つ、髪アイテムではないか
            if (cmpAccessory != null && !cmpAccessory.typeHair)
            {
                try
                {
                    // Raised only inside the guarded branch; when the slot is skipped nothing is
                    // changed and the flag is never touched.
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    // 必要
                    ChangeMenu();

                    // 現在の装備中のアイテムを取得 この時、Slot1以降は空が返ることがある
                    AIChara.ChaFileAccessory.PartsInfo nowAcsParts = MoreAccessoriesAI.MoreAccessoriesHelper.GetNowAcsParts(chaCtrl, slotNo);

                    // 色変更前の状態に戻す
                    nowAcsParts.colorInfo = MessagePackSerializer.Deserialize<AIChara.ChaFileAccessory.PartsInfo.ColorInfo[]>(info.bytes);

                    // 見た目を色変更前のアイテムに変更
                    chaCtrl.ChangeAccessoryColor(slotNo);

                    // 操作画面を変更前の色情報に更新
                    Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.UpdateCustomUI();
                }
                finally
                {
                    // Reset in finally, so a throw from deserializing or repainting cannot leave
                    // the flag set.
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }

}
