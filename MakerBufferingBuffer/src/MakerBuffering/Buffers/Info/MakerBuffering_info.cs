/*
 * Holds undo and redo records for edits in the character maker. Each class keeps the state before
 * and after an edit, or no state for slot-count changes. Undo applies the earlier state and Redo
 * applies the later one, both working on the live character from CustomBase.Instance. While a
 * state is being applied, MakerBufferingPlugin.InsideUndoRedo is set true, and a finally block
 * clears it so it is reset even when applying throws. All records except the accessory correction
 * record call ChangeMenu from BufferBase first, and each refreshes its maker UI controls after
 * writing the data.
 */
using AIChara;
using BepInEx;
using BepInEx.Logging;
using CharaCustom;
using HarmonyLib;
using MakerBuffering.Buffers.Base;
using MessagePack;
using MoreAccessoriesAI;
using System.Collections.Generic;
using UnityEngine;

namespace MakerBuffering.Buffers.Info
{
    #region AddOne

    /// <summary>
    /// Records that one accessory slot was added. It stores no state: Undo removes one slot through
    /// MoreAccessoriesHelper and Redo adds one back.
    /// </summary>
    public class AcsAddOneBuffer : BufferBase, IBuffer
    {
        public AcsAddOneBuffer() { }

        public void Undo()
        {
            try
            {
                // The flag is raised before ChangeMenu, so the menu switch and the slot change
                // both run while it is set.
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                MoreAccessoriesHelper.RemoveOneSlot();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }

        public void Redo()
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                MoreAccessoriesHelper.AddOneSlot();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
    #endregion

    #region AddTen

    /// <summary>
    /// Same as AcsAddOneBuffer but for ten slots, using RemoveTenSlots and AddTenSlots.
    /// </summary>
    public class AcsAddTenBuffer : BufferBase, IBuffer
    {
        public AcsAddTenBuffer() { }

        public void Undo()
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                MoreAccessoriesHelper.RemoveTenSlots();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }

        public void Redo()
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();
                MoreAccessoriesHelper.AddTenSlots();
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
    #endregion

    #region Accessory: Color

    /// <summary>
    /// Stores an accessory's color array as serialized bytes, one copy for before the edit and one
    /// for after.
    /// </summary>
    public class AcsColorBuffer : BufferBase, IBuffer
    {
        public int slotNo;
        private AcsColorInfo prev;
        private AcsColorInfo next;

        public AcsColorBuffer(AcsColorInfo prev, AcsColorInfo next)
        {
            // The slot number is read from the slot canvas when the record is built. It stays
            // fixed to that slot even if another slot is selected later, so the record must be
            // created while the edited slot is selected.
            this.slotNo = CustomBase.Instance.customCtrl.cvsA_Slot.SNo;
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


        /// <summary>
        /// Does nothing when the slot has no accessory component or the accessory is hair-type. In
        /// that case neither the flag nor ChangeMenu is touched.
        /// </summary>
        public void Load(AcsColorInfo info)
        {
            CustomBase customBase = CustomBase.Instance;
            ChaControl chaControl = customBase.chaCtrl;
            CmpAccessory cmp = MoreAccessoriesHelper.GetCmpAccessory(chaControl, slotNo);
            if (cmp != null && !cmp.typeHair)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();

                    // Each call deserializes a new array from info.bytes. The stored bytes are
                    // never shared with the live parts data, so repeated undo and redo always
                    // start from the same saved values.
                    MoreAccessoriesHelper.GetNowAcsParts(chaControl, slotNo).colorInfo = MessagePackSerializer.Deserialize<ChaFileAccessory.PartsInfo.ColorInfo[]>(info.bytes);

                    // The new colors are written to the parts data first, then
                    // ChangeAccessoryColor applies them to the model, and UpdateCustomUI refreshes
                    // the slot panel to match.
                    chaControl.ChangeAccessoryColor(slotNo);
                    customBase.customCtrl.cvsA_Slot.UpdateCustomUI();
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
    #endregion

    #region Accessory: Correct

    /// <summary>
    /// The target is chosen by acCorrect's slotNo and correctNo, which are read every time Load
    /// runs rather than copied when the record is built.
    /// </summary>
    public class AcsCorrectBuffer : BufferBase, IBuffer
    {
        public CustomAcsCorrectSet acCorrect;
        private AcsCorrectInfo prev;
        private AcsCorrectInfo next;

        public AcsCorrectBuffer(CustomAcsCorrectSet acCorrect, AcsCorrectInfo prev, AcsCorrectInfo next)
        {
            this.acCorrect = acCorrect;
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

        /// <summary>
        /// Unlike the other records, this one does not call ChangeMenu. addMove rows 0, 1 and 2
        /// feed SetAccessoryPos, SetAccessoryRot and SetAccessoryScl in that order, for the
        /// correction index correctNo.
        /// </summary>
        public void Load(AcsCorrectInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChaControl chaControl = CustomBase.Instance.chaCtrl;
                ChaFileAccessory.PartsInfo nowParts = MoreAccessoriesHelper.GetNowAcsParts(chaControl, acCorrect.slotNo);
                // The parts data is updated before the per-axis loop, so the stored values are
                // already in place when the setters and UI run.
                nowParts.addMove[acCorrect.correctNo, 0] = info.addMove[0];
                nowParts.addMove[acCorrect.correctNo, 1] = info.addMove[1];
                nowParts.addMove[acCorrect.correctNo, 2] = info.addMove[2];

                for (int i = 0; i < 3; i++)
                {
                    // axis is the bit flag of one axis: i = 0, 1, 2 gives 1, 2, 4. Each axis of
                    // position, rotation and scale is applied on its own.
                    int axis = 1 << i;
                    // The input box text shows the value as ToString formats it, so the box
                    // matches the number being applied.
                    acCorrect.inpPos[i].text = info.addMove[0][i].ToString();
                    chaControl.SetAccessoryPos(acCorrect.slotNo, acCorrect.correctNo, info.addMove[0][i], false, axis);
                    // SetControllerTransform runs after the position and rotation setters but not
                    // after the scale setter.
                    acCorrect.SetControllerTransform();
                    acCorrect.inpRot[i].text = info.addMove[1][i].ToString();
                    chaControl.SetAccessoryRot(acCorrect.slotNo, acCorrect.correctNo, info.addMove[1][i], false, axis);
                    acCorrect.SetControllerTransform();
                    acCorrect.inpScl[i].text = info.addMove[2][i].ToString();
                    chaControl.SetAccessoryScl(acCorrect.slotNo, acCorrect.correctNo, info.addMove[2][i], false, axis);
                }
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
    #endregion

    #region Accessory: Hair color

    /// <summary>
    /// Stores hair-type accessory color settings: four colors plus smoothness and metallic values.
    /// </summary>
    public class AcsHairColorBuffer : BufferBase, IBuffer
    {
        public int slotNo;
        private AcsHairColorInfo prev;
        private AcsHairColorInfo next;

        public AcsHairColorBuffer(AcsHairColorInfo prev, AcsHairColorInfo next)
        {
            this.slotNo = CustomBase.Instance.customCtrl.cvsA_Slot.SNo;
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

        /// <summary>
        /// Writes the saved values into the now parts and applies them with
        /// ChangeHairTypeAccessoryColor. It then copies all four color entries into the org parts
        /// and updates the color pickers and sliders. Both colorInfo arrays must hold at least four
        /// entries.
        /// </summary>
        public void Load(AcsHairColorInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();

                CustomBase customBase = CustomBase.Instance;
                ChaControl chaControl = customBase.chaCtrl;

                ChaFileAccessory.PartsInfo.ColorInfo[] nowColors = MoreAccessoriesHelper.GetNowAcsParts(chaControl, this.slotNo).colorInfo;
                nowColors[0].color = info.baseColor;
                nowColors[1].color = info.topColor;
                nowColors[2].color = info.underColor;
                nowColors[3].color = info.specular;
                // Smoothness and metallic are kept only on entry 0, and the sliders below read
                // them back from there.
                nowColors[0].smoothnessPower = info.smoothness;
                nowColors[0].metallicPower = info.metallic;
                chaControl.ChangeHairTypeAccessoryColor(this.slotNo);

                ChaFileAccessory.PartsInfo.ColorInfo[] orgColors = MoreAccessoriesHelper.GetOrgAcsParts(chaControl, this.slotNo).colorInfo;
                for (int i = 0; i < 4; i++)
                {
                    // The serialize and deserialize round trip gives org parts its own copy of
                    // each entry. Without it, an entry that is a reference type would be shared
                    // between now and org.
                    byte[] bytes = MessagePackSerializer.Serialize(nowColors[i]);
                    orgColors[i] = MessagePackSerializer.Deserialize<ChaFileAccessory.PartsInfo.ColorInfo>(bytes);
                }

                CvsA_Slot cvs = customBase.customCtrl.cvsA_Slot;
                cvs.csHairBaseColor.SetColor(nowColors[0].color);
                cvs.csHairTopColor.SetColor(nowColors[1].color);
                cvs.csHairUnderColor.SetColor(nowColors[2].color);
                cvs.csHairSpecular.SetColor(nowColors[3].color);
                cvs.ssHairSmoothness.SetSliderValue(nowColors[0].smoothnessPower);
                cvs.ssHairMetallic.SetSliderValue(nowColors[0].metallicPower);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
    #endregion

    #region Accessory: Parent

    /// <summary>
    /// Stores the parent key an accessory is attached to, before and after the edit.
    /// </summary>
    public class AcsParentBuffer : BufferBase, IBuffer
    {
        private int slotNo;
        private AcsParentInfo prev;
        private AcsParentInfo next;

        public AcsParentBuffer(AcsParentInfo prev, AcsParentInfo next)
        {
            slotNo = CustomBase.Instance.customCtrl.cvsA_Slot.SNo;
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

        public void Load(AcsParentInfo info)
        {
            CustomBase customBase = CustomBase.Instance;
            ChaControl chaControl = customBase.chaCtrl;
            ChaFileAccessory.PartsInfo acSlot = MoreAccessoriesHelper.GetNowAcsParts(chaControl, slotNo);

            // When the slot already has the target parent key, the method returns at once, without
            // setting the flag or calling ChangeMenu.
            if (acSlot.parentKey != info.parentKey)
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;

                    ChangeMenu();

                    chaControl.ChangeAccessoryParent(slotNo, info.parentKey);
                    // acSlot.parentKey is read after ChangeAccessoryParent has run. The org parts
                    // on chaFile are then given whatever value the now parts hold at that point.
                    MoreAccessoriesHelper.GetOrgAcsParts(chaControl.chaFile, slotNo).parentKey = acSlot.parentKey;

                    customBase.customCtrl.cvsA_Slot.UpdateCustomUI();
                }
                finally
                {
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }
    }
    #endregion

    #region Clothes: Color

    /// <summary>
    /// Stores one clothing part's color array as serialized bytes, together with the clothing kind
    /// it belongs to.
    /// </summary>
    public class ClothesColorBuffer : BufferBase, IBuffer
    {
        public CvsC_Clothes cvsC_Clothes;
        public ClothesColorInfo prev;
        public ClothesColorInfo next;

        public ClothesColorBuffer(CvsC_Clothes cvsC_Clothes, ClothesColorInfo prev, ClothesColorInfo next)
        {
            this.cvsC_Clothes = cvsC_Clothes;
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

        public void Load(ClothesColorInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();

                ChaControl chaControl = CustomBase.Instance.chaCtrl;

                ChaFileClothes.PartsInfo.ColorInfo[] partInfo = MessagePackSerializer.Deserialize<ChaFileClothes.PartsInfo.ColorInfo[]>(info.bytes);
                // info.kind indexes the parts of the current coordinate, and the deserialized
                // array replaces that part's colorInfo completely.
                CustomBase.Instance.chaCtrl.nowCoordinate.clothes.parts[info.kind].colorInfo = partInfo;
                
                chaControl.ChangeCustomClothes(info.kind, true, true, true, true);

                // Every color set on the clothes canvas is refreshed, not just the one for the
                // edited part.
                for (int i = 0; i < cvsC_Clothes.ccsColorSet.Length; i++)
                {
                    cvsC_Clothes.ccsColorSet[i].UpdateCustomUI();
                }
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
    #endregion

    #region Hair correct

    /// <summary>
    /// Stores the move and rotate rates of hair bundles, keyed by bundle id, for one hair kind.
    /// </summary>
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

        /// <summary>
        /// Returns silently, without setting the flag, if any check fails. These cover no hair
        /// components, kind past the array end, a null component, null bone info, or a bone count
        /// that differs from the file's bundle count. For example, 3 bones against 4 saved bundles
        /// aborts the restore.
        /// </summary>
        public void Load(HairCorrectInfo info)
        {
            CustomBase customBase = CustomBase.Instance;
            ChaControl chaControl = customBase.chaCtrl;

            CmpHair[] cmpHairs = chaControl.cmpHair;
            if (cmpHairs == null)
                return;

            int kind = info.kind;
            if (cmpHairs.Length <= kind || cmpHairs[kind] == null)
                return;

            CmpHair.BoneInfo[] boneInfo = cmpHairs[kind].boneInfo;
            if (boneInfo == null)
                return;

            ChaFileHair hair = chaControl.chaFile.custom.hair;
            if (boneInfo.Length != hair.parts[kind].dictBundle.Count)
                return;

            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                ChangeMenu();

                // Only saved ids that also exist in the file's bundle dictionary are restored. Ids
                // found in just one of the two are skipped.
                foreach (KeyValuePair<int, HairCorrectInfo.BundleInfo> bundle in info.dictBundle)
                {
                    int id = bundle.Key;
                    if (hair.parts[kind].dictBundle.TryGetValue(id, out ChaFileHair.PartsInfo.BundleInfo bundleInfo))
                    {
                        HairCorrectInfo.BundleInfo b = bundle.Value;
                        bundleInfo.moveRate = b.moveRate;
                        bundleInfo.rotRate = b.rotRate;
                    }
                }

                // UpdateAllBundleUI runs once, after every bundle has been written, and is passed
                // -1.
                customBase.customCtrl.cvsH_Hair.UpdateAllBundleUI(-1);
            }
            finally
            {
                MakerBufferingPlugin.InsideUndoRedo = false;
            }
        }
    }
    #endregion
}
