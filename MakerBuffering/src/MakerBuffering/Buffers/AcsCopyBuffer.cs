/*
 * Replays a copy of accessory settings into one destination slot by reloading a whole-character
 * snapshot. The constructor keeps the copy screen's destination slot and the before and after
 * snapshots. Load writes the chosen snapshot's bytes into the character file and reapplies the
 * current coordinate. It then rebuilds that slot's accessory and colour, refreshes names, lists
 * and screens, and asks the MaterialEditor helper to reload. ChangeMenu is overridden to switch a
 * main-menu toggle on before invoking a sub-menu button.
 */
using MakerBuffering.Buffers.Info;
using MoreAccessoriesAI;

namespace MakerBuffering.Buffers
{
    /// <summary>
    /// アイテムのスロットタイプコピーを保存、復帰させる
    /// </summary>
    public class AcsCopyBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// 操作されるスロットの番号
        /// </summary>
        private int slotNo = 0;

        /// <summary>
        /// 操作前のキャラクターデータ全体
        /// </summary>
        private AcsCopyInfo prev = null;

        /// <summary>
        /// 操作後のキャラクターデータ全体
        /// </summary>
        private AcsCopyInfo next = null;


        /// <summary>
        /// アイテムのスロットタイプコピーを保存、復帰させる処理を初期化
        /// </summary>
        /// <param name="cvsA_Copy">操作対象</param>
        /// <param name="prev">変更前のキャラクターデータ全体</param>
        /// <param name="next">変更後のキャラクターデータ全体</param>
        public AcsCopyBuffer(CharaCustom.CvsA_Copy cvsA_Copy, AcsCopyInfo prev, AcsCopyInfo next)
        {
            // selDst is the copy destination, so only that slot is rebuilt on replay even though
            // the whole file is reloaded.
            slotNo = cvsA_Copy.selDst;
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
        /// アイテムのスロットタイプコピーの情報を元にする
        /// </summary>
        /// <param name="info">キャラクターデータ全体</param>
        public void Load(AcsCopyInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                // 必要
                ChangeMenu();

                // The file is reloaded before anything is rebuilt, so every read below sees the
                // snapshot's data rather than the pre-replay state.
                CharaCustom.CustomBase customBase = Singleton<CharaCustom.CustomBase>.Instance;
                AIChara.ChaControl chaCtrl = customBase.chaCtrl;

                // 操作前のキャラクターデータ全体のバイト配列を、このキャラクターに読み込む
                AIChara.ChaFileExtentions.LoadBytes(chaCtrl.chaFile, info.bytes, true, true);

                // 現在の装備中のコーデに変更後のキャラクターデータを反映させる
                chaCtrl.ChangeNowCoordinate(false, true);

                // スロット番号を引数に着せたいコーデの情報を返す
                AIChara.ChaFileAccessory.PartsInfo parts = MoreAccessoriesHelper.GetNowAcsParts(chaCtrl, slotNo);

                // 見た目を変更
                chaCtrl.ChangeAccessory(slotNo, parts.type, parts.id, parts.parentKey, true);
                // Colour is applied after ChangeAccessory, which rebuilds the object from the
                // type, id and parent key read back from the reloaded parts.
                chaCtrl.ChangeAccessoryColor(slotNo);

                // 画面の装飾品の名前を変更
                customBase.ChangeAcsSlotName(slotNo);

                CharaCustom.CvsA_Slot cvsA_Slot = customBase.customCtrl.cvsA_Slot;

                // 非表示にしてたらクリック数が違うので元に戻す
                cvsA_Slot.UpdateAcsList(-1);

                // アイテムの一覧を強制的に更新する
                customBase.forceUpdateAcsList = true;

                // 操作画面を変更後にキャラクターデータ全体の情報に更新する
                cvsA_Slot.UpdateCustomUI();

                // 装飾品操作UIの有効無効を切り替える
                customBase.showAcsControllerAll = chaCtrl.IsAccessory(slotNo);

                // Marks the copy screen for refresh, alongside the forced accessory list update
                // set above.
                customBase.updateCvsAcsCopy = true;

                //MaterialEditorプラグインを使用している場合は、マテリアルエディター更新
                KK_Plugins.MaterialEditor.MaterialEditorHelper.OnReload(chaCtrl, KK_Plugins.MaterialEditor.MaterialEditorHelper.GameModeMaker, false);
            }
            finally
            {
                // Cleared in finally, so even a failed reload leaves the shared flag off.
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }

        /// <summary>
        /// 装飾品の操作画面に移動する
        /// </summary>
        protected override void ChangeMenu()
        {
            // 必要
            Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.mainMenu.items[4].tglItem.isOn = true;

            // 必要
            subMenu[4].items[20].btnItem.onClick.Invoke();
        }
    }

}
