/*
 * Restores the colours of a hair-type accessory in one slot, using a slot number taken from the
 * accessory screen at construction. Load writes the snapshot's base, top, under and specular
 * colours plus smoothness and metallic into the current coordinate's colour array, then repaints
 * the hair accessory. It copies the four entries into the original parts data and finally pushes
 * the same values into the colour pickers and sliders.
 */
using MakerBuffering.Buffers.Info;
using MessagePack;

namespace MakerBuffering.Buffers
{
    /// <summary>
    /// 髪アイテムの色設定操作を保存、復帰させる
    /// </summary>
    public class AcsHairColorBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// 操作されるスロットの番号
        /// </summary>
        public int slotNo = 0;

        /// <summary>
        /// 操作前の色情報
        /// </summary>
        private AcsHairColorInfo prev = null;

        /// <summary>
        /// 操作後の色情報
        /// </summary>
        private AcsHairColorInfo next = null;


        /// <summary>
        /// 髪アイテムの色設定操作を保存、復帰させる処理を初期化
        /// </summary>
        /// <param name="prev">変更前の色情報</param>
        /// <param name="next">変更後の色情報</param>
        public AcsHairColorBuffer(AcsHairColorInfo prev, AcsHairColorInfo next)
        {
            // 操作されるスロットの番号を保持 髪アイテムでもスロットの番号は必要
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
        /// 髪アイテムの色設定操作の情報を元にする
        /// </summary>
        /// <param name="info">変更前の色情報</param>
        public void Load(AcsHairColorInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                // 必要
                ChangeMenu();

                CharaCustom.CustomBase customBase = Singleton<CharaCustom.CustomBase>.Instance;
                AIChara.ChaControl chaCtrl = customBase.chaCtrl;

                // 現在の装備中のアイテムを取得
                AIChara.ChaFileAccessory.PartsInfo.ColorInfo[] nowColorInfo = MoreAccessoriesAI.MoreAccessoriesHelper.GetNowAcsParts(chaCtrl, slotNo).colorInfo;

                // 色変更前の状態に戻す
                nowColorInfo[0].color = info.baseColor;
                nowColorInfo[1].color = info.topColor;
                nowColorInfo[2].color = info.underColor;
                nowColorInfo[3].color = info.specular;

                // Smoothness and metallic are stored only on entry 0, and indices 0 to 3 are
                // written, so the colour array must hold at least four entries or this throws an
                // index error.
                nowColorInfo[0].smoothnessPower = info.smoothness;
                nowColorInfo[0].metallicPower = info.metallic;

                // 見た目を色変更前の色に変更
                chaCtrl.ChangeHairTypeAccessoryColor(slotNo);

                // 全体の情報も同じ状態に戻す
                AIChara.ChaFileAccessory.PartsInfo.ColorInfo[] orgColorInfo = MoreAccessoriesAI.MoreAccessoriesHelper.GetOrgAcsParts(chaCtrl, slotNo).colorInfo;

                // The bound of 4 matches the entries set above; any entries past index 3 in the
                // original array are left as they are.
                for (int i = 0; i < 4; i++)
                {
                    // Each entry is serialized and deserialized with MessagePack, so the original
                    // array receives new objects rather than references shared with the current
                    // coordinate's array.
                    var colorInfo = MessagePackSerializer.Serialize(nowColorInfo[i]);
                    orgColorInfo[i] = MessagePackSerializer.Deserialize<AIChara.ChaFileAccessory.PartsInfo.ColorInfo>(colorInfo);
                }

                CharaCustom.CvsA_Slot cvsA_Slot = customBase.customCtrl.cvsA_Slot;

                // 操作画面を変更後にキャラクターデータ全体の情報に更新する
                cvsA_Slot.csHairBaseColor.SetColor(nowColorInfo[0].color);
                cvsA_Slot.csHairTopColor.SetColor(nowColorInfo[1].color);
                cvsA_Slot.csHairUnderColor.SetColor(nowColorInfo[2].color);
                cvsA_Slot.csHairSpecular.SetColor(nowColorInfo[3].color);

                // The UI reads back from nowColorInfo after the copy, so pickers and sliders show
                // exactly the stored values.
                cvsA_Slot.ssHairSmoothness.SetSliderValue(nowColorInfo[0].smoothnessPower);
                cvsA_Slot.ssHairMetallic.SetSliderValue(nowColorInfo[0].metallicPower);
            }
            finally
            {
                // Reset in finally, so a failure in any step leaves the shared flag off.
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }

}
