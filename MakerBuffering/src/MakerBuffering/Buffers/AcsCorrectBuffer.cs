/*
 * Keeps the before and after position, rotation and scale of one correction index on one accessory
 * slot, and Undo or Redo writes one of the two sets into the equipped accessory's data, the
 * editor's input fields and the character. Load does all of this while
 * MakerBufferingPlugin.InsideUndoRedo is raised.
 */
using MakerBuffering.Buffers.Info;
using MoreAccessoriesAI;
using UnityEngine.EventSystems;

namespace MakerBuffering.Buffers
{
    /// <summary>
    /// アイテムの微調整操作を保存、復帰させる
    /// </summary>
    public class AcsCorrectBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// 操作対象
        /// </summary>
        public CharaCustom.CustomAcsCorrectSet acCorrect = null;

        /// <summary>
        /// 操作前の位置情報
        /// </summary>
        private AcsCorrectInfo prev = null;

        /// <summary>
        /// 操作後の位置情報
        /// </summary>
        private AcsCorrectInfo next = null;


        /// <summary>
        /// アイテムの微調整操作を保存、復帰させる処理を初期化
        /// </summary>
        /// <param name="acCorrect">操作されるアイテムの画面情報</param>
        /// <param name="prev">変更前の位置情報</param>
        /// <param name="next">変更後の位置情報</param>
        public AcsCorrectBuffer(CharaCustom.CustomAcsCorrectSet acCorrect, AcsCorrectInfo prev, AcsCorrectInfo next)
        {
            // The correction set is kept rather than re-read, so restoring goes to the same slot
            // and correction index as the edit.
            this.acCorrect = acCorrect;
            this.prev = prev;
            this.next = next;
        }


        /// <summary>
        /// 戻す処理
        /// </summary>
        public void Undo()
        {
            // Undo restores the values saved before the edit; Redo below applies the values saved
            // after it, through the same Load.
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
        /// アイテムの微調整操作の情報を元にする
        /// </summary>
        /// <param name="info">キャラクターの情報</param>
        public void Load(AcsCorrectInfo info)
        {
            // The try/finally lowers InsideUndoRedo again even if a step such as GetNowAcsParts or
            // a Set call throws partway through.
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                AIChara.ChaControl chaCtrl = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl;

                // 現在の装備中のアイテムを取得
                AIChara.ChaFileAccessory.PartsInfo nowAcsParts = MoreAccessoriesHelper.GetNowAcsParts(chaCtrl, acCorrect.slotNo);

                // 設定していた位置、回転、拡大率を変更前の状態に戻す
                nowAcsParts.addMove[acCorrect.correctNo, 0][0] = info.addMove[0][0];
                // Rows of info.addMove are read as position (0), rotation (1) and scale (2), each
                // holding x, y and z. The loop below passes them to SetAccessoryPos,
                // SetAccessoryRot and SetAccessoryScl in that same order.
                nowAcsParts.addMove[acCorrect.correctNo, 0][1] = info.addMove[0][1];
                nowAcsParts.addMove[acCorrect.correctNo, 0][2] = info.addMove[0][2];
                nowAcsParts.addMove[acCorrect.correctNo, 1][0] = info.addMove[1][0];
                nowAcsParts.addMove[acCorrect.correctNo, 1][1] = info.addMove[1][1];
                nowAcsParts.addMove[acCorrect.correctNo, 1][2] = info.addMove[1][2];
                nowAcsParts.addMove[acCorrect.correctNo, 2][0] = info.addMove[2][0];
                nowAcsParts.addMove[acCorrect.correctNo, 2][1] = info.addMove[2][1];
                nowAcsParts.addMove[acCorrect.correctNo, 2][2] = info.addMove[2][2];

                // Each pass handles one axis, i = 0, 1, 2, and updates position, then rotation,
                // then scale. SetControllerTransform is called after the position and rotation
                // updates but not after the scale update.
                for (int i = 0; i < 3; i++)
                {
                    // 操作画面の位置の情報を変更前の状態に戻す
                    acCorrect.inpPos[i].text = info.addMove[0][i].ToString();
                    // キャラクターの位置情報を変更前の状態に更新
                    int axis = 1 << i;
                    // axis is the bit flag 1 << i, so i = 0, 1 and 2 give 1, 2 and 4, and each
                    // call changes only one axis. For example, i = 2 passes 4 and sets only z to
                    // info.addMove[0][2].
                    chaCtrl.SetAccessoryPos(acCorrect.slotNo, acCorrect.correctNo, info.addMove[0][i], false, axis);

                    // 操作画面のオブジェクトの反映
                    acCorrect.SetControllerTransform();

                    // 操作画面の回転の情報を変更前の状態に戻す
                    acCorrect.inpRot[i].text = info.addMove[1][i].ToString();
                    // キャラクターの回転情報を変更前の状態に更新
                    chaCtrl.SetAccessoryRot(acCorrect.slotNo, acCorrect.correctNo, info.addMove[1][i], false, axis);

                    // 操作画面のオブジェクトの反映
                    acCorrect.SetControllerTransform();

                    // 操作画面の拡大率の情報を変更前の状態に戻す
                    acCorrect.inpScl[i].text = info.addMove[2][i].ToString();
                    // キャラクターの拡大率情報を変更前の状態に更新
                    chaCtrl.SetAccessoryScl(acCorrect.slotNo, acCorrect.correctNo, info.addMove[2][i], false, axis);
                }
            }
            finally
            {
                // Runs on both normal and failing exits, so the flag never stays raised after
                // Load.
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }

}
