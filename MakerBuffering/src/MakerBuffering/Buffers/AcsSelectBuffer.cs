/*
 * Records one accessory pick in a slot so that undo and redo can bring back either the earlier or
 * the later item. The constructor keeps the scroll list, the two snapshots and the slot that was
 * open at that moment. Undo and Redo both go through SetToggle, which runs only while the scroll
 * list still exists. It sets the plugin's InsideUndoRedo flag, switches the menu and resets the
 * search filter, then finds the list entry by category and id. If the entry is found, it selects
 * and scrolls to it, loads the saved character bytes, rebuilds the accessory in the recorded slot
 * and marks the UI and MaterialEditor for refresh; the flag is cleared in a finally block.
 */
using MakerBuffering.Buffers.Info;
using MoreAccessoriesAI;
using System.Linq;
using UnityEngine;

namespace MakerBuffering.Buffers
{
    /// <summary>
    /// ロードするアイテムを変更操作を保存、復帰させる
    /// </summary>
    public class AcsSelectBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// 現在選択されているスクロールコントローラー
        /// </summary>
        private CharaCustom.CustomSelectScrollController ssc = null;

        /// <summary>
        /// 操作前のアイテムの情報
        /// </summary>
        private AcsSelectInfo prev = null;

        /// <summary>
        /// 操作後のアイテムの情報
        /// </summary>
        private AcsSelectInfo next = null;

        /// <summary>
        /// 操作されるスロットの番号
        /// </summary>
        public int slotNo = 0;

        /// <summary>
        /// ロードするアイテムを変更操作を保存、復帰させる処理を初期化
        /// </summary>
        /// <param name="ssc">現在選択されているスクロールコントローラー</param>
        /// <param name="prev">変更前のアイテムの情報</param>
        /// <param name="next">変更後のアイテムの情報</param>
        public AcsSelectBuffer(CharaCustom.CustomSelectScrollController ssc, AcsSelectInfo prev, AcsSelectInfo next)
        {
            // The list is kept so SetToggle can check it is still alive; if the panel was
            // destroyed, replaying this entry changes nothing.
            this.ssc = ssc;
            // Undo replays prev and Redo replays next; each snapshot supplies the category and id
            // used for the lookup and the bytes that are loaded.
            this.prev = prev;
            this.next = next;

            // 操作されるスロットの番号を保持
            slotNo = Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.SNo;
        }


        /// <summary>
        /// 戻す処理
        /// </summary>
        public void Undo()
        {
            // Undo and Redo differ only in which snapshot they pass to SetToggle.
            SetToggle(prev);
        }

        /// <summary>
        /// やり直しする処理
        /// </summary>
        public void Redo()
        {
            // Redo can run again after Undo, because neither snapshot is changed by replaying it.
            SetToggle(next);
        }

        /// <summary>
        /// 変更するアイテムを情報を元にする
        /// </summary>
        /// <param name="info">アイテムの情報</param>
        private void SetToggle(AcsSelectInfo info)
        {
            // CvsA_Slot.UpdateCustomUIが呼ばれ操作画面を破棄するとスクロールコントローラーの参照をなくす
            // 普通に操作していると存在してほしくない処理が実行されたり、実行し忘れたりするので破棄してたら処理キャンセル
            if (UnityEngine.Object.IsNativeObjectAlive(ssc))
            {
                // The try/finally makes sure the flag set next is cleared even if any later step
                // throws.
                try
                {
                    // The flag stays true for the whole replay, including the search reset and the
                    // character reload.
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    // 必要
                    ChangeMenu();

                    // The instance is read after ChangeMenu has switched the menu.
                    CharaCustom.CustomBase customBase = Singleton<CharaCustom.CustomBase>.Instance;
                    // The same slot panel is used for the search reset and, later, for the UI
                    // refresh after loading.
                    CharaCustom.CvsA_Slot cvsA_Slot = customBase.customCtrl.cvsA_Slot;

                    // 検索条件による一覧を更新する
                    ResetSearch(cvsA_Slot);

                    // The item is matched by category and id after the filter is reset. If it is
                    // not in the list, nothing is restored, including the character bytes.
                    CharaCustom.CustomSelectScrollController.ScrollData scrollData = ssc.scrollerDatas.FirstOrDefault(
                        x => x.info.category == info.category && x.info.id == info.id);

                    // 変更するアイテムがスクロールエリア内にあるか
                    if (scrollData != null)
                    {
                        // 変更前のアイテムのスクロールエリア内のインデックス
                        int preIndex = scrollData.index;

                        // 変更前のアイテムに変更
                        ssc.SetToggle(preIndex);

                        // 選択時の処理を実行
                        ssc.onSelect?.Invoke(scrollData.info);

                        // 選択中の行までスクロールする
                        ssc.SetLine(preIndex / ssc.countPerRow);

                        // Unity's bool conversion skips a missing or destroyed label.
                        if (ssc.text)
                        {
                            // アイテムの表示されているスクロールエリアの名前を取得
                            string text = scrollData.info.name;

                            // 変更
                            ssc.SelectName = text;
                            // SelectName and the label both get the entry's name, so the state and
                            // the shown text match.
                            ssc.text.text = text;
                        }

                        // 操作中のキャラクター
                        AIChara.ChaControl chaCtrl = customBase.chaCtrl;

                        // 操作前のアイテムのキャラクターデータ全体のバイト配列を読み込む
                        AIChara.ChaFileExtentions.LoadBytes(chaCtrl.chaFile, info.bytes, true, true);

                        // 現在の装備中のコーデに変更を反映させる
                        chaCtrl.ChangeNowCoordinate(false, true);

                        // スロット番号を引数に着せたいコーデの情報を返す
                        AIChara.ChaFileAccessory.PartsInfo parts = MoreAccessoriesHelper.GetNowAcsParts(chaCtrl, slotNo);

                        // 見た目を変更
                        chaCtrl.ChangeAccessory(slotNo, parts.type, parts.id, parts.parentKey, true);
                        // The colour is applied after ChangeAccessory has rebuilt the part, in the
                        // slot recorded by the constructor, not the slot open now; for example, an
                        // entry made with slot 3 open changes slot 3 even if slot 0 is shown.
                        chaCtrl.ChangeAccessoryColor(slotNo);

                        // 操作画面を変更後にキャラクターデータ全体の情報に更新する
                        Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.UpdateCustomUI();

                        // アイテムの操作画面を更新する
                        Singleton<CharaCustom.CustomBase>.Instance.updateCvsAccessory = true;

                        //MaterialEditorプラグインを使用している場合は、マテリアルエディター更新
                        KK_Plugins.MaterialEditor.MaterialEditorHelper.OnReload(chaCtrl, KK_Plugins.MaterialEditor.MaterialEditorHelper.GameModeMaker, false);
                    }
                }
                finally
                {
                    // This is reached whether the item was found, missing, or an exception was
                    // thrown.
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }

        /// <summary>
        /// 検索条件による一覧と操作画面を更新する
        /// </summary>
        /// <param name="cvsA_Slot">アイテムの操作画面</param>
        private void ResetSearch(CharaCustom.CvsA_Slot cvsA_Slot)
        {
            // 必要 | 検索条件を停止中とした場合にもフィルタが動作するので直しとく
            cvsA_Slot.UpdateAcsList(-1);
            // 画面更新
            cvsA_Slot.UpdateCustomUI();
        }
    }

}
