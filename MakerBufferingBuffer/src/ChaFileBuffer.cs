/*
 * Records a whole character as serialized bytes before and after a change and reloads either copy
 * on undo or redo. GetBytes writes the maker's current character file to a byte array. LoadBytes
 * reads such bytes back into the same character, reloads its body and outfit and raises the
 * maker's UI refresh flags; both are public static, so they can be used without a record.
 */
using System.IO;

using AIChara;
using Manager;

namespace MakerBuffering.Buffer
{
    public class ChaFileBuffer : Base.BufferBase, Base.IBuffer
    {
        private byte[] prev;
        private byte[] next;

        public ChaFileBuffer(byte[] prev, byte[] next)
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

        private void Load(byte[] bytes)
        {
            try
            {
                // The flag stays raised across the menu change and the load and is cleared in
                // finally even if either throws.
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                LoadBytes(bytes);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }

        public static byte[] GetBytes()
        {
            using (var stream = new MemoryStream())
            {
                var customBase = Singleton<CharaCustom.CustomBase>.Instance;

                ChaControl chaCtrl = customBase.chaCtrl;
                ChaFile chaFile = chaCtrl.chaFile;

                // The file is written with the game's current language value as the last argument.
                chaFile.SaveFile(stream, false, (int)Singleton<GameSystem>.Instance.language);

                return stream.ToArray();
            }
        }

        public static void LoadBytes(byte[] bytes)
        {
            var customBase = Singleton<CharaCustom.CustomBase>.Instance;

            ChaControl chaCtrl = customBase.chaCtrl;
            ChaFile chaFile = chaCtrl.chaFile;
            chaFile.LoadBytes(bytes, true, true);

            chaCtrl.InitBaseCustomTextureBody();

            Character character = Singleton<Character>.Instance;
            // customLoadGCClear is held false only across Reload and ChangeNowCoordinate and set
            // back to true afterwards.
            character.customLoadGCClear = false;
            chaCtrl.Reload(true, false, false, false, true);
            chaCtrl.ChangeNowCoordinate(true, true);
            character.customLoadGCClear = true;

            // These flags and calls make the maker refresh its panels, accessory slot names,
            // toggles and accessory list to match the loaded file.
            customBase.updateCustomUI = true;
            customBase.ChangeAcsSlotName(-1);
            customBase.SetUpdateToggleSetting();
            customBase.forceUpdateAcsList = true;
        }
    }
}
