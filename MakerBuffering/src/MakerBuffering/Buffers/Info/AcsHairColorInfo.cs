/*
 * Captures the colors of a hair-type accessory in the currently selected slot. It reads four
 * colors from colorInfo entries 0 to 3, and reads smoothness and metallic from entry 0 only. Color
 * is a struct, so the values are copied at construction.
 */
using AIChara;
using CharaCustom;
using MoreAccessoriesAI;
using System;
using UnityEngine;

namespace MakerBuffering.Buffers.Info
{
    public class AcsHairColorInfo : IEquatable<AcsHairColorInfo>
    {
        public Color baseColor;
        public Color topColor;
        public Color underColor;
        public Color specular;
        public float smoothness;
        public float metallic;

        public AcsHairColorInfo()
        {
            var customBase = Singleton<CustomBase>.Instance;
            // Requires at least four colorInfo entries; fewer would throw an index error on the
            // reads below.
            ChaFileAccessory.PartsInfo.ColorInfo[] colorInfo = MoreAccessoriesHelper.GetOrgAcsParts(customBase.chaCtrl, customBase.customCtrl.cvsA_Slot.SNo).colorInfo;
            baseColor = colorInfo[0].color;
            topColor = colorInfo[1].color;
            underColor = colorInfo[2].color;
            specular = colorInfo[3].color;
            smoothness = colorInfo[0].smoothnessPower;
            metallic = colorInfo[0].metallicPower;
        }

        #region From IEquatable<AcsHairColorInfo>

        /// <summary>
        /// Color == in Unity compares with a small tolerance, so nearly identical colors count as
        /// equal. The two float fields are compared exactly.
        /// </summary>
        public bool Equals(AcsHairColorInfo other)
            => ReferenceEquals(this, other) || other != null
                                            && baseColor == other.baseColor
                                            && topColor == other.topColor
                                            && underColor == other.underColor
                                            && specular == other.specular
                                            && smoothness == other.smoothness
                                            && metallic == other.metallic;

        #endregion
    }
}
