/*
 * Replays a choice in one of the maker's selection scrollers for undo and redo. SetToggle first
 * has ResetSearch recreate the owning list, then looks up the stored entry by category and id. It
 * toggles that entry, runs the scroller's select callback, scrolls to its row and updates the name
 * label. ResetSearch tells which scroller it holds by its position in SscInfo.ssc and picks male
 * or female categories where the list depends on sex.
 */
using CharaCustom;
using MakerBuffering.Buffers.Base;
using MakerBuffering.Buffers.Info;
using System;
using AIChara;
using System.Linq;

namespace MakerBuffering.Buffers
{
    public class SelectScrollBuffer : BufferBase, IBuffer
    {
        /// <summary>
        /// The controller is kept as given; replay checks that it is still alive before touching
        /// it, and ResetSearch identifies it by reference.
        /// </summary>
        private CustomSelectScrollController ssc;
        private SelectScrollInfo prev;
        private SelectScrollInfo next;

        public SelectScrollBuffer(CustomSelectScrollController ssc, SelectScrollInfo prev, SelectScrollInfo next)
        {
            this.ssc = ssc;
            this.prev = prev;
            this.next = next;
        }

        public void Undo()
        {
            SetToggle(prev);
        }

        public void Redo()
        {
            SetToggle(next);
        }

        /// <summary>
        /// A destroyed controller skips everything, including ChangeMenu and the flag.
        /// </summary>
        private void SetToggle(SelectScrollInfo info)
        {
            if (UnityEngine.Object.IsNativeObjectAlive(ssc))
            {
                try
                {
                    MakerBufferingPlugin.InsideUndoRedo = true;
                    ChangeMenu();

                    // The rebuild runs before the lookup, so FirstOrDefault searches the
                    // scrollerDatas produced by the fresh list rather than the earlier contents.
                    ResetSearch();
                    // Both category and id must match; if no entry matches, ChangeMenu and the
                    // list rebuild have still run but the selection does not change.
                    var scrollData = ssc.scrollerDatas.FirstOrDefault(x => x.info.category == info.category && x.info.id == info.id);
                    if (scrollData != null)
                    {
                        var scrollIndex = scrollData.index;
                        // SetToggle and SetLine take the entry's position in the list, not its id.
                        ssc.SetToggle(scrollIndex);
                        // onSelect may be null, and then no selection handler runs.
                        ssc.onSelect?.Invoke(scrollData.info);
                        // Row from index: with countPerRow 5, index 12 gives row 2 through integer
                        // division.
                        ssc.SetLine(scrollIndex / ssc.countPerRow);
                        // The Unity object check fails for a missing or destroyed label, so
                        // SelectName is updated only together with the label text.
                        if (ssc.text)
                        {
                            string selectName = scrollData.info.name;
                            ssc.SelectName = selectName;
                            ssc.text.text = selectName;
                        }
                    }
                }
                finally
                {
                    // Lowered in finally, so an exception from the rebuild, the lookup or the
                    // callback cannot leave the flag raised.
                    MakerBufferingPlugin.InsideUndoRedo = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list that owns this controller; each case is the SSC member under which
        /// SscInfo.ssc holds the controller.
        /// </summary>
        private void ResetSearch()
        {
            // Array.IndexOf compares by reference over SscInfo.ssc. A controller not in the array
            // gives -1, which matches no case, so nothing is rebuilt. The SSC values must equal
            // the array positions for the cases to line up; for example, a controller stored at
            // the position of SSC.F_Skin takes that branch.
            switch (Array.IndexOf<object>(SscInfo.ssc, ssc))
            {
                // Sex 0 selects the mo_ category and any other value the fo_ one. CreateList is
                // fed the new selection list, then UpdateCustomUI refreshes the panel, the
                // two-step pattern most cases follow.
                case (int)SSC.F_Face:
                    var cvsF_FaceType0 = SscInfo.cvsF_FaceType;
                    cvsF_FaceType0.sscFaceType.CreateList(CvsBase.CreateSelectList(
                        MakerBufferingPlugin.Sex == 0
                            ? ChaListDefine.CategoryNo.mo_head
                            : ChaListDefine.CategoryNo.fo_head));
                    cvsF_FaceType0.UpdateCustomUI();
                    break;
                // The skin scroller has no fixed category here; its list comes from
                // UpdateSkinList, which FaceTypeBuffer also calls after a head change.
                case (int)SSC.F_Skin:
                    var cvsF_FaceType1 = SscInfo.cvsF_FaceType;
                    cvsF_FaceType1.UpdateSkinList();
                    cvsF_FaceType1.UpdateCustomUI();
                    break;
                // Detail list of the face-type panel, male or female by the same Sex test as the
                // head list.
                case (int)SSC.F_Detail:
                    var cvsF_FaceType2 = SscInfo.cvsF_FaceType;
                    cvsF_FaceType2.sscDetailType.CreateList(CvsBase.CreateSelectList(
                        MakerBufferingPlugin.Sex == 0
                            ? ChaListDefine.CategoryNo.mo_detail_f
                            : ChaListDefine.CategoryNo.fo_detail_f));
                    cvsF_FaceType2.UpdateCustomUI();
                    break;
                // F_Mole to F_Paint rebuild face and makeup lists whose categories do not depend
                // on sex.
                case (int)SSC.F_Mole:
                    var cvsF_Mole = SscInfo.cvsF_Mole;
                    cvsF_Mole.sscMole.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_mole));
                    cvsF_Mole.UpdateCustomUI();
                    break;
                // The beard list always reads mo_beard, whatever Sex holds.
                case (int)SSC.F_Beard:
                    var cvsF_Beard = SscInfo.cvsF_Beard;
                    cvsF_Beard.sscBeardType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.mo_beard));
                    cvsF_Beard.UpdateCustomUI();
                    break;
                // F_Pupil and F_Black rebuild the two eye lists of the same panel.
                case (int)SSC.F_Pupil:
                    var cvsF_EyeLR0 = SscInfo.cvsF_EyeLR;
                    cvsF_EyeLR0.sscPupilType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_eye));
                    cvsF_EyeLR0.UpdateCustomUI();
                    break;
                case (int)SSC.F_Black:
                    var cvsF_EyeLR1 = SscInfo.cvsF_EyeLR;
                    cvsF_EyeLR1.sscBlackType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_eyeblack));
                    cvsF_EyeLR1.UpdateCustomUI();
                    break;
                case (int)SSC.F_EyeHL:
                    var cvsF_EyeHL = SscInfo.cvsF_EyeHL;
                    cvsF_EyeHL.sscEyeHLType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_eye_hl));
                    cvsF_EyeHL.UpdateCustomUI();
                    break;
                case (int)SSC.F_Eyebrow:
                    var cvsF_Eyebrow = SscInfo.cvsF_Eyebrow;
                    cvsF_Eyebrow.sscEyebrowType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_eyebrow));
                    cvsF_Eyebrow.UpdateCustomUI();
                    break;
                case (int)SSC.F_Eyelashes:
                    var cvsF_Eyelashes = SscInfo.cvsF_Eyelashes;
                    cvsF_Eyelashes.sscEyelashesType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_eyelash));
                    cvsF_Eyelashes.UpdateCustomUI();
                    break;
                case (int)SSC.F_Eyeshadow:
                    var cvsF_MakeupEyeshadow = SscInfo.cvsF_MakeupEyeshadow;
                    cvsF_MakeupEyeshadow.sscEyeshadowType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_eyeshadow));
                    cvsF_MakeupEyeshadow.UpdateCustomUI();
                    break;
                case (int)SSC.F_Cheek:
                    var cvsF_MakeupCheek = SscInfo.cvsF_MakeupCheek;
                    cvsF_MakeupCheek.sscCheekType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_cheek));
                    cvsF_MakeupCheek.UpdateCustomUI();
                    break;
                case (int)SSC.F_Lip:
                    var cvsF_MakeupLip = SscInfo.cvsF_MakeupLip;
                    cvsF_MakeupLip.sscLipType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_lip));
                    cvsF_MakeupLip.UpdateCustomUI();
                    break;
                // Face paint reads st_paint, the same category the body paint list uses under
                // B_Paint, but it fills the face makeup panel's scroller.
                case (int)SSC.F_Paint:
                    var cvsF_MakeupPaint = SscInfo.cvsF_MakeupPaint;
                    cvsF_MakeupPaint.sscPaintType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_paint));
                    cvsF_MakeupPaint.UpdateCustomUI();
                    break;
                // B_Skin to B_Sunburn pick body skin, detail and sunburn categories by sex, like
                // the head list.
                case (int)SSC.B_Skin:
                    var cvsB_Skin0 = SscInfo.cvsB_Skin;
                    cvsB_Skin0.sscSkinType.CreateList(CvsBase.CreateSelectList(
                        MakerBufferingPlugin.Sex == 0
                            ? ChaListDefine.CategoryNo.mo_skin_b
                            : ChaListDefine.CategoryNo.fo_skin_b));
                    cvsB_Skin0.UpdateCustomUI();
                    break;
                case (int)SSC.B_Detail:
                    // B_Detail reuses the body skin panel, rebuilding its detail scroller rather
                    // than sscSkinType.
                    var cvsB_Skin1 = SscInfo.cvsB_Skin;
                    cvsB_Skin1.sscDetailType.CreateList(CvsBase.CreateSelectList(
                        MakerBufferingPlugin.Sex == 0
                            ? ChaListDefine.CategoryNo.mo_detail_b
                            : ChaListDefine.CategoryNo.fo_detail_b));
                    cvsB_Skin1.UpdateCustomUI();
                    break;
                case (int)SSC.B_Sunburn:
                    // Sunburn follows the Sex test too: 0 gives mo_sunburn, any other value
                    // fo_sunburn.
                    var cvsB_Sunburn = SscInfo.cvsB_Sunburn;
                    cvsB_Sunburn.sscSunburnType.CreateList(CvsBase.CreateSelectList(
                        MakerBufferingPlugin.Sex == 0
                            ? ChaListDefine.CategoryNo.mo_sunburn
                            : ChaListDefine.CategoryNo.fo_sunburn));
                    cvsB_Sunburn.UpdateCustomUI();
                    break;
                // Nipple and underhair lists use fixed st_ categories, unlike the three body cases
                // above them.
                case (int)SSC.B_Nip:
                    var cvsB_Nip = SscInfo.cvsB_Nip;
                    cvsB_Nip.sscNipType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_nip));
                    cvsB_Nip.UpdateCustomUI();
                    break;
                case (int)SSC.B_Underhair:
                    var cvsB_Underhair = SscInfo.cvsB_Underhair;
                    cvsB_Underhair.sscUnderhairType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_underhair));
                    cvsB_Underhair.UpdateCustomUI();
                    break;
                // B_Paint and B_PaintLayout rebuild paint type and paint layout lists on one body
                // paint panel.
                case (int)SSC.B_Paint:
                    var cvsB_Paint0 = SscInfo.cvsB_Paint;
                    cvsB_Paint0.sscPaintType.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.st_paint));
                    cvsB_Paint0.UpdateCustomUI();
                    break;
                case (int)SSC.B_PaintLayout:
                    var cvsB_Paint1 = SscInfo.cvsB_Paint;
                    cvsB_Paint1.sscPaintLayout.CreateList(CvsBase.CreateSelectList(
                        ChaListDefine.CategoryNo.bodypaint_layout));
                    cvsB_Paint1.UpdateCustomUI();
                    break;
                // The hair, clothes and accessory-slot cases call their panels' own list methods
                // rather than CreateList over a fixed category.
                case (int)SSC.H_Hair:
                    var cvsH_Hair = SscInfo.cvsH_Hair;
                    cvsH_Hair.UpdateHairList();
                    cvsH_Hair.UpdateCustomUI();
                    break;
                case (int)SSC.C_Clothes:
                    var cvsC_Clothes = SscInfo.cvsC_Clothes;
                    cvsC_Clothes.UpdateClothesList();
                    cvsC_Clothes.UpdateCustomUI();
                    break;
                // The accessory slot list is rebuilt with -1 as its argument before the panel
                // refresh; any index not covered by a case falls through the switch with no
                // rebuild.
                case (int)SSC.A_Slot:
                    var cvsA_Slot = SscInfo.cvsA_Slot;
                    cvsA_Slot.UpdateAcsList(-1);
                    cvsA_Slot.UpdateCustomUI();
                    break;
            }
        }
    }
}
