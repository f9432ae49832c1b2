/*
 * Restores an accessory slot's colour settings to one of two recorded snapshots on undo or redo.
 * The slot number is read from the slot panel when the buffer is built, so later restores target
 * that slot even after the user selects another. Load deserializes the snapshot's MessagePack
 * bytes into a ColorInfo array, replaces the slot's current colours, reapplies them and refreshes
 * the slot UI. It does all of this with InsideUndoRedo raised, and a finally block clears the flag
 * even if a step throws.
 */
using AIChara;
using CharaCustom;
using MakerBuffering.Buffer.Base;
using MoreAccessoriesAI;
using MessagePack;

namespace MakerBuffering.Buffer.Info
{
    public class AcsColorResetBuffer : BufferBase, IBuffer
    {
        public int slotNo;
        AcsColorResetInfo prev;
        AcsColorResetInfo next;

        public AcsColorResetBuffer(AcsColorResetInfo prev, AcsColorResetInfo next)
        {
            this.slotNo = Singleton<CharaCustom.CustomBase>.Instance.customCtrl.cvsA_Slot.SNo;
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

        public void Load(AcsColorResetInfo info)
        {
            var customBase = Singleton<CharaCustom.CustomBase>.Instance;
            var chaControl = customBase.chaCtrl;
            var cmp = chaControl.GetCmpAccessory(this.slotNo);

            // This is the same test AcsColorResetInfo applies before serializing; when it failed
            // there, bytes stayed null, and this check keeps Load from deserializing it.
            if (cmp != null && !cmp.typeHair)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    this.ChangeMenu();
                    var data = MessagePackSerializer.Deserialize<ChaFileAccessory.PartsInfo.ColorInfo[]>(info.bytes);
                    chaControl.GetNowAcsParts(this.slotNo).colorInfo = data;
                    chaControl.ChangeAccessoryColor(this.slotNo);
                    customBase.customCtrl.cvsA_Slot.UpdateCustomUI();
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
