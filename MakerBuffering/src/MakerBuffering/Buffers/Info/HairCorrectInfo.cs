/*
 * Snapshots the per-bundle move and rotation rates of one hair part. kind is the panel's SNo and
 * indexes both cmpHair and the saved hair parts. When the data is missing or the bone count
 * differs from the bundle count, dictBundle stays null. Rates are copied into BundleInfo values so
 * later edits do not reach the snapshot.
 */
using AIChara;
using CharaCustom;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MakerBuffering.Buffers.Info
{
    public class HairCorrectInfo : IEquatable<HairCorrectInfo>
    {
        public int kind;
        public Dictionary<int, BundleInfo> dictBundle;

        public HairCorrectInfo(CvsH_Hair cvsH_Hair)
        {
            kind = cvsH_Hair.SNo;
            var chaCtrl = Singleton<CustomBase>.Instance.chaCtrl;
            CmpHair[] cmpHair = chaCtrl.cmpHair;
            // Each early return leaves dictBundle null, and Equals treats a null dictBundle as its
            // own state.
            if(cmpHair is null) return;
            if(cmpHair.Length <= kind || cmpHair[kind] is null) return;
            CmpHair.BoneInfo[] boneInfo = cmpHair[kind].boneInfo;
            if(boneInfo is null) return;
            Dictionary<int, ChaFileHair.PartsInfo.BundleInfo> dictBundle = chaCtrl.chaFile.custom.hair.parts[kind].dictBundle;
            if(boneInfo.Length != dictBundle.Count) return;
            this.dictBundle = new Dictionary<int, BundleInfo>();
            for(int i = 0; i < boneInfo.Length; i++) {
                // Only keys 0 up to the bone count minus one are copied. For example, three bones
                // with bundle keys {0, 1, 5} pass the count check but copy only 0 and 1.
                if (dictBundle.TryGetValue(i, out ChaFileHair.PartsInfo.BundleInfo value)) {
                    this.dictBundle.Add(i, new BundleInfo() {
                        moveRate = value.moveRate,
                        rotRate = value.rotRate,
                    });
                }
            }
        }

        #region From IEquatable<HairCorrectInfo>

        public bool Equals(HairCorrectInfo other)
        {
            if(ReferenceEquals(this, other)) return true;
            if(other is null || kind != other.kind) return false;
            // This also covers both sides being null once kind has matched.
            if(ReferenceEquals(dictBundle, other.dictBundle)) return true;
            // Exactly one null side, or differing entry counts, means unequal.
            if(dictBundle is null || other.dictBundle is null || other.dictBundle.Count != dictBundle.Count) return false;
            foreach(KeyValuePair<int, BundleInfo> kvp in dictBundle) {
                if(!other.dictBundle.TryGetValue(kvp.Key, out BundleInfo v)) return false;
                BundleInfo me = kvp.Value;
                // All six rate components are compared with exact float equality.
                if(me.moveRate.x != v.moveRate.x
                   || me.moveRate.y != v.moveRate.y
                   || me.moveRate.z != v.moveRate.z
                   || me.rotRate.x != v.rotRate.x
                   || me.rotRate.y != v.rotRate.y
                   || me.rotRate.z != v.rotRate.z)
                    return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Holds value copies of the rates, since Vector3 is a struct.
        /// </summary>
        public class BundleInfo
        {
            public Vector3 moveRate;
            public Vector3 rotRate;
        }
    }
}
