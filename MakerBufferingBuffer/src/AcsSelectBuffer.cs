/*
 * Records an accessory pick from a selection scroll list together with a serialized character
 * snapshot, and replays either side on undo or redo. A replay first returns to the menu position
 * captured by the base constructor. It then reselects the list entry and reloads the snapshot.
 * Last, it rebuilds the accessory in the slot captured at construction and reloads MaterialEditor.
 */
using AIChara;
using CharaCustom;
using KK_Plugins.MaterialEditor;
using MakerBuffering.Buffer.Base;
using MakerBuffering.Buffer.Info;
using MoreAccessoriesAI;

namespace MakerBuffering.Buffer
{
    public class AcsSelectBuffer : BufferBase, IBuffer
    {
        private CustomSelectScrollController ssc;
        public int slotNo;
        private AcsSelectInfo prev;
        private AcsSelectInfo next;

        public AcsSelectBuffer(CustomSelectScrollController ssc, AcsSelectInfo prev, AcsSelectInfo next)
        {
            this.ssc = ssc;
            // The slot is read once, when the change is recorded, so a later replay targets this
            // slot even if the user has selected another since.
            slotNo = Singleton<CustomBase>.Instance.customCtrl.cvsA_Slot.SNo;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            SetToggle(prev);
        }

        public void Redo()
        {
            SetToggle(next);
        }

        private void SetToggle(AcsSelectInfo info)
        {
            if (ssc)
            {
                try
                {
                    // InsideUndoRedo is raised for the whole replay and cleared in finally, so an
                    // exception in any step cannot leave it set.
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();
                    ssc.SetToggle(info.index);
                    // selectInfo may be null after SetToggle, in which case onSelect receives
                    // null.
                    ssc.onSelect?.Invoke(ssc.selectInfo?.info);

                    CustomBase customBase = Singleton<CustomBase>.Instance;
                    ChaControl chaControl = customBase.chaCtrl;

                    // The stored bytes are loaded after onSelect has run, so the snapshot decides
                    // the final character data; the accessory is then rebuilt and recolored from
                    // the parts info now held for this slot.
                    chaControl.chaFile.LoadBytes(info.bytes, true, true);
                    chaControl.ChangeNowCoordinate(false, true);

                    ChaFileAccessory.PartsInfo parts = MoreAccessoriesHelper.GetNowAcsParts(chaControl, slotNo);
                    chaControl.ChangeAccessory(slotNo, parts.type, parts.id, parts.parentKey, true);
                    chaControl.ChangeAccessoryColor(slotNo);
                    customBase.customCtrl.cvsA_Slot.UpdateCustomUI();

                    customBase.updateCvsAccessory = true;

                    MaterialEditorHelper.OnReload(chaControl, MaterialEditorHelper.GameModeMaker, false);
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
}
