/*
 * Snapshots a whole outfit coordinate as bytes and restores it for undo and redo. GetBytes writes
 * a coordinate through its SaveFile into a byte array. LoadBytes reads such an array into the
 * current coordinate and reloads the character and maker UI. Load calls ChangeMenu and wraps
 * LoadBytes between raising and lowering InsideUndoRedo. Both directions pass the current game
 * language setting.
 */
using CharaCustom;
using MakerBuffering.Buffers.Base;
using System.IO;
using System.Linq;
using AIChara;
using Manager;

namespace MakerBuffering.Buffers
{
    public class CoordinateBuffer : BufferBase, IBuffer
    {
        private byte[] prev;
        private byte[] next;

        public CoordinateBuffer(byte[] prev, byte[] next)
        {
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            Load(prev);
        }

        public void Redo()
        {
            Load(next);
        }

        public void Load(byte[] bytes)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;
                ChangeMenu();
                LoadBytes(bytes);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }

        /// <summary>
        /// With no argument the character file's coordinate is saved; ms.ToArray copies the stream
        /// contents before the stream is disposed.
        /// </summary>
        public static byte[] GetBytes(ChaFileCoordinate coordinate = null)
        {
            using (var ms = new MemoryStream())
            {
                coordinate = coordinate ?? CustomBase.Instance.chaCtrl.chaFile.coordinate;
                coordinate.SaveFile(ms, false, (int)Singleton<GameSystem>.Instance.language);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Public and static, so it can also run outside Load, and then InsideUndoRedo is not
        /// raised.
        /// </summary>
        public static void LoadBytes(byte[] bytes)
        {
            var customBase = CustomBase.Instance;
            var chaCtrl = customBase.chaCtrl;
            using (var stream = new MemoryStream(bytes))
            {
                chaCtrl.nowCoordinate.LoadFile(stream, (int)Singleton<GameSystem>.Instance.language);
            }

            var chara = Singleton<Character>.Instance;
            // customLoadGCClear is false only for the Reload call.
            chara.customLoadGCClear = false;
            chaCtrl.Reload(false, true, true, true, true);
            chara.customLoadGCClear = true;

            customBase.updateCustomUI = true;
            customBase.ChangeAcsSlotName(-1);
            customBase.forceUpdateAcsList = true;
            chaCtrl.AssignCoordinate();
        }
    }
}
