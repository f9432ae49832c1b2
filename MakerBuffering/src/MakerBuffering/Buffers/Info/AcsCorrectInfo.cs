/*
 * Captures the three addMove vectors of one correction entry on an accessory slot. Two captures
 * are equal when all nine components match.
 */
using AIChara;
using CharaCustom;
using MoreAccessoriesAI;
using System;
using UnityEngine;

namespace MakerBuffering.Buffers.Info
{
    public class AcsCorrectInfo : IEquatable<AcsCorrectInfo>
    {
        public Vector3[] addMove;

        public AcsCorrectInfo(CustomAcsCorrectSet acCorrect)
        {
            var parts = MoreAccessoriesHelper.GetOrgAcsParts(Singleton<CustomBase>.Instance.chaCtrl, acCorrect.slotNo);
            // Copies row correctNo of the two-dimensional addMove array. Vector3 is a struct, so
            // later edits to parts do not change this snapshot.
            addMove = new []
            {
                parts.addMove[acCorrect.correctNo, 0],
                parts.addMove[acCorrect.correctNo, 1],
                parts.addMove[acCorrect.correctNo, 2]
            };
        }

        #region From IEquatable<AcsCorrectInfo>

        public bool Equals(AcsCorrectInfo other)
        {
            if(ReferenceEquals(this, other)) return true;
            if(other is null) return false;
            // Components are compared with exact float equality rather than Unity's Vector3 ==,
            // which tolerates tiny differences.
            for(int i = 0; i < 3; i++)
                if(addMove[i].x != other.addMove[i].x
                   || addMove[i].y != other.addMove[i].y
                   || addMove[i].z != other.addMove[i].z)
                    return false;
            return true;
        }

        #endregion
    }
}
