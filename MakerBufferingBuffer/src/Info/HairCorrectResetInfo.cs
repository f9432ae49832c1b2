/*
 * Snapshots the moveRate and rotRate of each bundle of the hair part selected in the panel, keyed
 * by bundle number. dictBundle stays null when hair components or bone info are missing, when the
 * kind is out of range, or when the bone count differs from the bundle count.
 * HairCorrectResetBuffer.Load applies the same guards before restoring. Equality checks kind
 * first, then compares the dictionaries key by key with exact float comparisons.
 */
using AIChara;
using CharaCustom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MakerBuffering.Buffer.Info
{
    public class HairCorrectResetInfo : IEquatable<HairCorrectResetInfo>
    {
        /// <summary>
        /// Holds copies of the two Vector3 values, since Vector3 is a struct, so later edits to the
        /// live bundle don't alter the snapshot.
        /// </summary>
        public class BundleInfo { public Vector3 moveRate; public Vector3 rotRate; }

        public int kind;
        /// <summary>
        /// Null means a guard failed. An empty dictionary means none of the numbers from 0 up to
        /// the bone count was found.
        /// </summary>
        public Dictionary<int, BundleInfo> dictBundle = null;

        public HairCorrectResetInfo(CvsH_Hair cvsH_Hair)
        {
            this.kind = cvsH_Hair.SNo;

            var chaControl = Singleton<CharaCustom.CustomBase>.Instance.chaCtrl;

            var cmpHairs = chaControl.cmpHair;
            if (cmpHairs == null)
            {
                return;
            }

            var cmpHairKind = this.kind;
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
            if (boneInfos.Length != hair.parts[cmpHairKind].dictBundle.Count)
            {
                return;
            }

            this.dictBundle = new Dictionary<int, BundleInfo>();
            // Walks bundle numbers 0 to boneInfos.Length - 1 and skips numbers absent from the
            // dictionary. For example, with 3 bones and keys {0, 1, 5}, only 0 and 1 are stored.
            for (int bundleNo = 0; bundleNo < boneInfos.Length; ++bundleNo)
            {
                if (!hair.parts[cmpHairKind].dictBundle.TryGetValue(bundleNo, out var bundleInfo))
                {
                    continue;
                }
                var info = new BundleInfo { moveRate = bundleInfo.moveRate, rotRate = bundleInfo.rotRate };
                this.dictBundle.Add(bundleNo, info);
            }
        }

        public bool Equals(HairCorrectResetInfo other)
        {
            if (this == other)
            {
                return true;
            }
            if (other == null || this.kind != other.kind)
            {
                return false;
            }
            // Both null, or the same dictionary, with matching kind counts as equal.
            if (this.dictBundle == other.dictBundle)
            {
                return true;
            }
            // Exactly one null, or different sizes, means unequal; after this the key-by-key loop
            // only needs to check that each key of this snapshot exists in the other.
            if (this.dictBundle == null || other.dictBundle == null
                || other.dictBundle.Count != this.dictBundle.Count)
            {
                return false;
            }
            foreach (var pair in this.dictBundle)
            {
                if (!other.dictBundle.TryGetValue(pair.Key, out var otherInfo))
                {
                    return false;
                }
                var bundleInfo = pair.Value;
                // These are exact component comparisons rather than Vector3's tolerant ==
                // operator.
                if (bundleInfo.moveRate.x != otherInfo.moveRate.x
                    || bundleInfo.moveRate.y != otherInfo.moveRate.y
                    || bundleInfo.moveRate.z != otherInfo.moveRate.z
                    || bundleInfo.rotRate.x != otherInfo.rotRate.x
                    || bundleInfo.rotRate.y != otherInfo.rotRate.y
                    || bundleInfo.rotRate.z != otherInfo.rotRate.z)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
