/*
 * Restores one clothing part's colours to one of two snapshots on undo or redo, keeping the
 * clothes panel so its colour controls can be refreshed. Load deserializes the saved ColorInfo
 * array, assigns it to the part the snapshot names in the current coordinate, and rebuilds that
 * clothing. It then refreshes each colour set in the panel, with InsideUndoRedo raised until the
 * finally block clears it.
 */
using AIChara;
using CharaCustom;
using MakerBuffering.Buffer.Base;
using MessagePack;

namespace MakerBuffering.Buffer.Info
{
    public class ClothesColorResetBuffer : BufferBase, IBuffer
    {
        public CvsC_Clothes cvsC_Clothes;
        public ClothesColorResetInfo prev;
        public ClothesColorResetInfo next;

        public ClothesColorResetBuffer(CvsC_Clothes cvsC_Clothes, ClothesColorResetInfo prev, ClothesColorResetInfo next)
        {
            this.cvsC_Clothes = cvsC_Clothes;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            this.Load(this.prev);
        }

        public void Redo()
        {
            this.Load(this.next);
        }

        public void Load(ClothesColorResetInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;
                this.ChangeMenu();
                var chaControl = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl;
                var data = MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo.ColorInfo[]>(info.bytes);
                // info.kind, not the panel's current selection, picks the part, so undo reaches
                // the recorded part even after the user switches.
                Singleton<CharaCustom.CustomBase>.Instance.chaCtrl.nowCoordinate.clothes.parts[info.kind].colorInfo = data;
                chaControl.ChangeCustomClothes(info.kind, true, true, true, true);
                // Every colour set is refreshed because the whole colour array was replaced.
                for (int i = 0; i < this.cvsC_Clothes.ccsColorSet.Length; i++)
                {
                    this.cvsC_Clothes.ccsColorSet[i].UpdateCustomUI();
                }
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
