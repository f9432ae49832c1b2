/*
 * Replays a change of accessory type in one slot, using a slot number captured from the accessory
 * screen at construction. Undo calls Load(prev, next) and Redo calls Load(next, prev). Load
 * switches the first argument's toggle on and the second's off, then loads the first argument's
 * whole-character bytes and reapplies the current coordinate. It then rebuilds the slot's
 * accessory, colour, name, list, screen and MaterialEditor state.
 */
using MakerBuffering.Buffers.Info;
using MoreAccessoriesAI;

namespace MakerBuffering.Buffers
{
    /// <summary>
    /// アイテムのスロットタイプ操作を保存、復帰させる
    /// </summary>
    public class AcsTypeBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// 操作されるスロットの番号
        /// </summary>
        public int slotNo = 0;

        /// <summary>
        /// 操作前のアイテムの情報
        /// </summary>
        private AcsTypeInfo prev = null;

        /// <summary>
        /// 操作後のアイテムの情報
        /// </summary>
        private AcsTypeInfo next = null;


        /// <summary>
        /// アイテムのスロットタイプ操作を保存、復帰させる処理を初期化
        /// </summary>
        /// <param name="prev">変更前のアイテムの情報</param>
        /// <param name="next">変更後のアイテムの情報</param>
        public AcsTypeBuffer(AcsTypeInfo prev, AcsTypeInfo next)
        {
            // 操作されるスロットの番号を保持
            slotNo = Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.SNo;
            this.prev = prev;
            this.next = next;
        }


        /// <summary>
        /// 戻す処理
        /// </summary>
        public void Undo()
        {
            Load(prev, next);
        }

        /// <summary>
        /// やり直しする処理
        /// </summary>
        public void Redo()
        {
            Load(next, prev);
        }

        /// <summary>
        /// アイテムのスロットタイプ操作の情報を元にする
        /// </summary>
        /// <param name="on">変更前のアイテムの情報</param>
        /// <param name="off">変更後のアイテムの情報</param>
        public void Load(AcsTypeInfo on, AcsTypeInfo off)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                // 必要
                ChangeMenu();

                // UI_ToggleGroupCtrlのスロットタイプを変更する
                if (UnityEngine.Object.IsNativeObjectAlive(on.toggle))
                {
                    // IsNativeObjectAlive skips a toggle whose Unity object has been destroyed
                    // since the snapshot was taken.
                    on.toggle.isOn = true;
                }

                // 一度も選択されていないとグループに入ってないためエラー起こす
                if (UnityEngine.Object.IsNativeObjectAlive(off.toggle))
                {
                    // Only the on argument's bytes are loaded below; the off argument contributes
                    // just this toggle.
                    off.toggle.isOn = false;
                }

                // The toggles are set before the file bytes are loaded, so the screen's type
                // selection changes first and the character data follows.
                CharaCustom.CustomBase customBase = Singleton<CharaCustom.CustomBase>.Instance;
                AIChara.ChaControl chaCtrl = customBase.chaCtrl;

                // 操作前のアイテムのキャラクターデータ全体のバイト配列を読み込む
                AIChara.ChaFileExtentions.LoadBytes(chaCtrl.chaFile, on.bytes, true, true);

                // 現在の装備中のコーデに変更を反映させる
                chaCtrl.ChangeNowCoordinate(false, true);

                // スロット番号を引数に着せたいコーデの情報を返す
                AIChara.ChaFileAccessory.PartsInfo parts = MoreAccessoriesHelper.GetNowAcsParts(chaCtrl, slotNo);

                // 見た目を変更
                chaCtrl.ChangeAccessory(slotNo, parts.type, parts.id, parts.parentKey, true);
                // ChangeAccessory rebuilds the slot from the type, id and parent key in the
                // freshly loaded parts, and colour is applied afterwards on top of it.
                chaCtrl.ChangeAccessoryColor(slotNo);

                // 画面の装飾品の名前を変更
                customBase.ChangeAcsSlotName(slotNo);

                CharaCustom.CvsA_Slot cvsA_Slot = customBase.customCtrl.cvsA_Slot;

                // アイテムの一覧を更新
                cvsA_Slot.UpdateAcsList(-1);

                // アイテムの一覧を強制的に更新する
                customBase.forceUpdateAcsList = true; 

                // 操作画面の切り替え
                // スロットタイプが0のままだと条件が変わらず切り替えない
                cvsA_Slot.UpdateCustomUI();

                // アイテムの操作画面の有効無効
                customBase.showAcsControllerAll = chaCtrl.IsAccessory(slotNo);

                //MaterialEditorプラグインを使用している場合は、マテリアルエディター更新
                KK_Plugins.MaterialEditor.MaterialEditorHelper.OnReload(chaCtrl, KK_Plugins.MaterialEditor.MaterialEditorHelper.GameModeMaker, false);
            }
            finally
            {
                // Cleared in finally, so a failure partway through the rebuild leaves the shared
                // flag off.
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }

}
