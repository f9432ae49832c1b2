/*
 * Records the parent key of the accessory in the slot the given panel has selected. Two snapshots
 * are equal when the keys match as strings, including when both are null.
 */
using CharaCustom;
using System;
using MoreAccessoriesAI;

namespace MakerBuffering.Buffer.Info
{
    public class AcsParentResetInfo : IEquatable<AcsParentResetInfo>
    {
        public string parentKey = null;

        public AcsParentResetInfo(CvsA_Slot cvsA_Slot)
        {
            this.parentKey = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl.GetNowAcsParts(cvsA_Slot.SNo).parentKey;
        }

        public bool Equals(AcsParentResetInfo other)
        {
            return this == other
                || other != null
                && this.parentKey == other.parentKey;
        }
    }
}
