/*
 * Records one clothing part's color settings before and after an edit and replays either side on
 * the current character. Undo and Redo both go through Load. Load restores the serialized color
 * array into the current coordinate, rebuilds that part, then refreshes every color-set widget of
 * the stored clothes panel, all with InsideUndoRedo raised.
 */
using CharaCustom;
using MakerBuffering.Buffers.Base;
using MakerBuffering.Buffers.Info;
using MessagePack;
using AIChara;

namespace MakerBuffering.Buffers
{
    public class ClothesColorBuffer : BufferBase, IBuffer
    {
        public ClothesColorInfo prev;
        public ClothesColorInfo next;
        public CvsC_Clothes cvsC_Clothes;

        public ClothesColorBuffer(CvsC_Clothes cvsC_Clothes, ClothesColorInfo prev, ClothesColorInfo next)
        {
            this.cvsC_Clothes = cvsC_Clothes;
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

        public void Load(ClothesColorInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;
                ChangeMenu();

                var chaCtrl = CustomBase.Instance.chaCtrl;
                // info.kind selects the clothing part, and an index outside parts throws, with the
                // finally block still lowering the flag. The array is replaced before
                // ChangeCustomClothes runs on the same kind.
                CustomBase.Instance.chaCtrl.nowCoordinate.clothes.parts[info.kind].colorInfo = MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo.ColorInfo[]>(info.bytes);
                chaCtrl.ChangeCustomClothes(
                     info.kind
                    , true
                    , true
                    , true
                    , true);

                for (int id = 0; id < cvsC_Clothes.ccsColorSet.Length; id++)
                {
                    cvsC_Clothes.ccsColorSet[id].UpdateCustomUI();
                }
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
