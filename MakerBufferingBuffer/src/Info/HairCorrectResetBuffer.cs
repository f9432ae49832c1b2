/*
 * Restores the move and rotation rates of one hair part's bundles on undo or redo. Load repeats
 * the snapshot's guards: hair components present, the recorded kind in range and non-null, bone
 * info present, and bone count equal to the bundle dictionary count. If any guard fails, it
 * returns without changing anything. Otherwise it copies each saved bundle's moveRate and rotRate
 * into the live bundle with the same number, skips numbers the hair no longer has, and refreshes
 * the bundle UI, all with InsideUndoRedo raised until the finally block clears it.
 */
using AIChara;
using CharaCustom;
using MakerBuffering.Buffer.Base;
using UnityEngine;

namespace MakerBuffering.Buffer.Info
{
    public class HairCorrectResetBuffer : BufferBase, IBuffer
    {
        public HairCorrectResetInfo prev;
        public HairCorrectResetInfo next;

        public HairCorrectResetBuffer(HairCorrectResetInfo prev, HairCorrectResetInfo next)
        {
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

        public void Load(HairCorrectResetInfo info)
        {
            var customBase = Singleton<CustomBase>.Instance;
            var chaControl = customBase.chaCtrl;

            var cmpHairs = chaControl.cmpHair;
            if (cmpHairs == null)
            {
                return;
            }

            // The part index comes from the snapshot, not from the panel's current selection.
            var cmpHairKind = info.kind;
            if (cmpHairs.Length <= cmpHairKind || cmpHairs[cmpHairKind] == null)
            {
                return;
            }
            var boneInfos = cmpHairs[cmpHairKind].boneInfo;
            if (boneInfos == null)
            {
                return;
            }
            var hair = chaControl.chaFile.custom.hair;
            // This is the same count check the snapshot made; if the hair's bundle set has a
            // different size now, nothing is restored.
            if (boneInfos.Length != hair.parts[cmpHairKind].dictBundle.Count)
            {
                return;
            }

            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;
                this.ChangeMenu();
                foreach (var pair in info.dictBundle)
                {
                    var bundleNo = pair.Key;
                    // A saved bundle number missing from the live dictionary is skipped, and the
                    // remaining bundles are still restored.
                    if (!hair.parts[cmpHairKind].dictBundle.TryGetValue(bundleNo, out var bundle))
                    {
                        continue;
                    }
                    var bundleInfo = pair.Value;
                    bundle.moveRate = bundleInfo.moveRate;
                    bundle.rotRate = bundleInfo.rotRate;
                }

                customBase.customCtrl.cvsH_Hair.UpdateAllBundleUI(-1);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
