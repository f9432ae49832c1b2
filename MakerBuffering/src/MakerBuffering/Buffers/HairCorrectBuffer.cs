/*
 * Restores the per-bundle move and rotation rates of one hair part for undo and redo. Load first
 * checks that the hair component for info.kind exists and that its bone count matches the part's
 * bundle dictionary. If any check fails it returns without raising the flag or calling ChangeMenu.
 */
using AIChara;
using CharaCustom;
using MakerBuffering.Buffers.Base;
using MakerBuffering.Buffers.Info;
using System;
using System.Linq;

namespace MakerBuffering.Buffers
{
    public class HairCorrectBuffer : BufferBase, IBuffer
    {
        public HairCorrectInfo prev;
        public HairCorrectInfo next;

        public HairCorrectBuffer(HairCorrectInfo prev, HairCorrectInfo next)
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

        public void Load(HairCorrectInfo info)
        {
            var customBase = CustomBase.Instance;
            var chaCtrl = customBase.chaCtrl;
            var cmpHair = chaCtrl.cmpHair;
            if (cmpHair == null) return;
            int kind = info.kind;
            if (cmpHair.Length <= kind || cmpHair[kind] == null) return;
            var boneInfo = cmpHair[kind].boneInfo;
            if (boneInfo == null) return;
            var hair = chaCtrl.chaFile.custom.hair;
            // Example: 3 bones against 4 bundle entries returns here with nothing changed.
            if (boneInfo.Length != hair.parts[kind].dictBundle.Count) return;

            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;
                ChangeMenu();

                // Only keys found in both dictionaries are copied; bundles absent from info keep
                // their current rates.
                foreach (var kvp in info.dictBundle)
                {
                    int buIdx = kvp.Key;
                    if (hair.parts[kind].dictBundle.TryGetValue(buIdx, out var bundle))
                    {
                        var bundleInfo = kvp.Value;
                        bundle.moveRate = bundleInfo.moveRate;
                        bundle.rotRate = bundleInfo.rotRate;
                    }
                }

                // UpdateAllBundleUI(-1) runs once, after every rate is written, not once per
                // bundle.
                customBase.customCtrl.cvsH_Hair.UpdateAllBundleUI(-1);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
}
