/*
 * Restores an accessory's parent key to one of two snapshots on undo or redo. The slot number is
 * fixed from the slot panel at construction. Load returns at once when the slot already has the
 * target key. Otherwise it reattaches the accessory through ChangeAccessoryParent, mirrors the key
 * into the original parts data and refreshes the slot UI, with InsideUndoRedo raised until the
 * finally block clears it.
 */
using MakerBuffering.Buffer.Base;
using System;
using AIChara;
using CharaCustom;
using MoreAccessoriesAI;
using ExtensibleSaveFormat;
using MessagePack;

namespace MakerBuffering.Buffer.Info
{
    public class AcsParentResetBuffer : BufferBase, IBuffer
    {
        int slotNo;
        AcsParentResetInfo prev;
        AcsParentResetInfo next;

        public AcsParentResetBuffer(AcsParentResetInfo prev, AcsParentResetInfo next)
        {
            this.slotNo = Singleton<CustomBase>.Instance.customCtrl.cvsA_Slot.SNo;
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

        public void Load(AcsParentResetInfo info)
        {
            var customBase = Singleton<CharaCustom.CustomBase>.Instance;
            var chaControl = customBase.chaCtrl;
            var part = chaControl.GetNowAcsParts(this.slotNo);
            // String comparison by value; when the keys already match, nothing changes and the
            // flag is never set.
            if (part.parentKey != info.parentKey)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    this.ChangeMenu();
                    chaControl.ChangeAccessoryParent(this.slotNo, info.parentKey);
                    // part was fetched before the reattach, and its key is read here after
                    // ChangeAccessoryParent has run, so the original parts data gets the current
                    // parts' key.
                    chaControl.chaFile.GetOrgAcsParts(this.slotNo).parentKey = part.parentKey;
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
