/*
 * Copies the three vectors stored for one correction entry of an accessory, addMove[correctNo, 0]
 * through addMove[correctNo, 2], from the slot the given correction set names. Equality compares
 * those three vectors component by component.
 */
using AIChara;
using CharaCustom;
using MakerBuffering.Buffer.Wrapper;
using System;
using UnityEngine;
using MoreAccessoriesAI;

namespace MakerBuffering.Buffer.Info
{
    public class AcsCorrectResetInfo : IEquatable<AcsCorrectResetInfo>
    {
        public Vector3[] addMove;

        public AcsCorrectResetInfo(CustomAcsCorrectSet acCorrect)
        {
            var chaFileAccessory = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl.GetNowAcsParts(acCorrect.slotNo);
            // Vector3 is a struct, so these elements are copies, and later edits to the accessory
            // parts leave the snapshot unchanged.
            this.addMove = new Vector3[] {
                chaFileAccessory.addMove[acCorrect.correctNo, 0],
                chaFileAccessory.addMove[acCorrect.correctNo, 1],
                chaFileAccessory.addMove[acCorrect.correctNo, 2] };
        }

        public bool Equals(AcsCorrectResetInfo other)
        {
            if (this == other)
            {
                return true;
            }
            if (other == null)
            {
                return false;
            }
            for (int i = 0; i < 3; i++)
            {
                // These are exact float comparisons; Unity's Vector3 == would treat values within
                // a small tolerance as equal.
                if (this.addMove[i].x != other.addMove[i].x
                    || this.addMove[i].y != other.addMove[i].y
                    || this.addMove[i].z != other.addMove[i].z)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
