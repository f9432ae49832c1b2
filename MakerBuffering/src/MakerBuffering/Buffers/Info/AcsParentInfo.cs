/*
 * Captures the parentKey string of the accessory in the slot that cvsA_Slot.SNo points at. Two
 * captures are equal when their strings match, and two null keys also count as equal.
 */
using CharaCustom;
using MoreAccessoriesAI;
using System;

namespace MakerBuffering.Buffers.Info
{
    public class AcsParentInfo : IEquatable<AcsParentInfo>
    {
        public string parentKey;

        public AcsParentInfo(CvsA_Slot cvsA_Slot)
        {
            parentKey = MoreAccessoriesHelper.GetOrgAcsParts(Singleton<CustomBase>.Instance.chaCtrl, cvsA_Slot.SNo).parentKey;
        }

        #region From IEquatable<AcsParentInfo>

        public bool Equals(AcsParentInfo other)
            => ReferenceEquals(this, other) || other != null && parentKey == other.parentKey;

        #endregion
    }
}
