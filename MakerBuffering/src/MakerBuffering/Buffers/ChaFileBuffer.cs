/*
 * Undoes and redoes changes by swapping the whole character file. GetBytes serializes the maker's
 * character file to a byte array using the game's current language, and the constructor keeps a
 * before and after array. Undo and Redo pass one of them to Load, which raises the shared flag,
 * changes menu and calls LoadBytes. LoadBytes reads the bytes back in, rebuilds textures and
 * appearance, then marks the UI, slot names, toggles and accessory list for refresh.
 */
using System.IO;
using AIChara;
using CharaCustom;
using Manager;

namespace MakerBuffering.Buffers
{
    /// <summary>
    /// キャラクターのバイトデータを保存、復帰させる
    /// </summary>
    public class ChaFileBuffer : Base.BufferBase, Base.IBuffer
    {
        /// <summary>
        /// Whole-file snapshots in the form GetBytes produces; each replay reloads the entire
        /// character, not one field.
        /// </summary>
        private byte[] prev = null;
        private byte[] next = null;

        /// <summary>
        /// キャラクターのバイトデータを保存、復帰させる処理を初期化
        /// </summary>
        /// <param name="prev">変更前のバイトデータ</param>
        /// <param name="next">変更後のバイトデータ</param>
        public ChaFileBuffer(byte[] prev, byte[] next)
        {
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
        /// キャラクターのバイトデータを戻す
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        private void Load(byte[] bytes)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                // 必要
                ChangeMenu();

                // バイト配列をキャラクターに読み込む
                LoadBytes(bytes);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }

        /// <summary>
        /// キャラクターのバイトデータを取得する
        /// </summary>
        /// <returns>バイト配列</returns>
        public static byte[] GetBytes()
        {
            //バイナリデータを取得して
            using (var st = new MemoryStream())
            {
                Singleton<CustomBase>.Instance.chaCtrl.chaFile.SaveFile(st, false, (int)Singleton<GameSystem>.Instance.language);
                // ToArray copies the stream contents, so the returned array stays valid after the
                // stream is disposed.
                return st.ToArray();
            }
        }

        /// <summary>
        /// バイトデータを元にキャラクターを修正する
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        public static void LoadBytes(byte[] bytes)
        {
            // LoadBytes is public and static and does not touch the shared flag itself; Load is
            // what wraps it with the flag and the menu change.
            CustomBase customBase = Singleton<CustomBase>.Instance;
            ChaControl chaCtrl = customBase.chaCtrl;

            // 操作前のキャラクターデータ全体のバイト配列をこのキャラクターに読み込む
            ChaFileExtentions.LoadBytes(chaCtrl.chaFile, bytes, true, true);

            // キャラクターの基本となるテクスチャの再設定
            chaCtrl.InitBaseCustomTextureBody();

            // GC clearing on load is switched off only for the Reload and ChangeNowCoordinate
            // calls below and switched back on right after them.
            Character character = Singleton<Character>.Instance;

            // ロード時のGCクリアを行わない設定にする
            character.customLoadGCClear = false;

            // 情報のロードしただけなら見た目がかわるわけではないので戻したバイトデータを更新
            chaCtrl.Reload(true, false, false, false, true);

            // 現在の装備中のコーデのキャラクターの見た目の情報の更新
            chaCtrl.ChangeNowCoordinate(true, true);

            // ロード時のGCクリアを行う設定に戻す
            character.customLoadGCClear = true;

            // 操作画面を変更後にキャラクターデータ全体の情報に更新する
            customBase.updateCustomUI = true;

            // 画面の装飾品の名前を変更
            customBase.ChangeAcsSlotName(-1);

            customBase.SetUpdateToggleSetting();

            // 情報の更新ついでにアイテムの一覧も更新
            customBase.forceUpdateAcsList = true;
        }
    }
}
