/*
 * Builds two lookup tables indexed by the SSC enum: cvs holds the maker screen object for each
 * entry, and ssc holds the scroll-list controller that screen owns for that entry. Initialize
 * fills both from CustomBase's control object and the per-screen singletons, and Free drops them.
 * The typed properties cast a cvs slot to its concrete screen type. Both arrays are null before
 * Initialize and after Free, so any property or array access in that window throws.
 */
using System.Runtime.CompilerServices;
using CharaCustom;

namespace MakerBuffering
{
    /// <summary>
    /// 各UIの情報
    /// </summary>
    public static class SscInfo
    {
        /// <summary>
        /// enum SSCのLengthを取得
        /// </summary>
        public static readonly int Length = typeof(SSC).GetEnumValues().Length;

        /// <summary>
        /// 各Cvsを取得
        /// </summary>
        public static CvsBase[] cvs { get; private set; }

        /// <summary>
        /// 各UIを取得
        /// </summary>
        public static CustomSelectScrollController[] ssc { get; private set; }

        /// <summary>
        /// 顔情報変更用のUIC
        /// </summary>
        public static CvsF_FaceType cvsF_FaceType { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Face] as CvsF_FaceType; } }

        /// <summary>
        /// ほくろ変更用のUIC
        /// </summary>
        public static CvsF_Mole cvsF_Mole { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Mole] as CvsF_Mole; } }

        /// <summary>
        /// ひげ変更用のUIC
        /// </summary>
        public static CvsF_Beard cvsF_Beard { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Beard] as CvsF_Beard; } }

        /// <summary>
        /// 瞳変更用のUIC
        /// </summary>
        public static CvsF_EyeLR cvsF_EyeLR { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Pupil] as CvsF_EyeLR; } }

        /// <summary>
        /// 光彩変更用のUIC
        /// </summary>
        public static CvsF_EyeHL cvsF_EyeHL { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_EyeHL] as CvsF_EyeHL; } }

        /// <summary>
        /// 眉毛変更用のUIC
        /// </summary>
        public static CvsF_Eyebrow cvsF_Eyebrow { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Eyebrow] as CvsF_Eyebrow; } }

        /// <summary>
        /// まつ毛変更用のUIC
        /// </summary>
        public static CvsF_Eyelashes cvsF_Eyelashes { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Eyelashes] as CvsF_Eyelashes; } }

        /// <summary>
        /// メイク・アイシャドウ変更用のUIC
        /// </summary>
        public static CvsF_MakeupEyeshadow cvsF_MakeupEyeshadow { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Eyeshadow] as CvsF_MakeupEyeshadow; } }

        /// <summary>
        /// メイク・ほほ変更用のUIC
        /// </summary>
        public static CvsF_MakeupCheek cvsF_MakeupCheek { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Cheek] as CvsF_MakeupCheek; } }

        /// <summary>
        /// メイク・くちびる変更用のUIC
        /// </summary>
        public static CvsF_MakeupLip cvsF_MakeupLip { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Lip] as CvsF_MakeupLip; } }

        /// <summary>
        /// 顔落書き変更用のUIC
        /// </summary>
        public static CvsF_MakeupPaint cvsF_MakeupPaint { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.F_Paint] as CvsF_MakeupPaint; } }

        /// <summary>
        /// ボディの肌変更用のUIC
        /// </summary>
        public static CvsB_Skin cvsB_Skin { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.B_Skin] as CvsB_Skin; } }

        /// <summary>
        /// ボディ日焼け変更用のUIC
        /// </summary>
        public static CvsB_Sunburn cvsB_Sunburn { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.B_Sunburn] as CvsB_Sunburn; } }

        /// <summary>
        /// ボディ乳首変更用のUIC
        /// </summary>
        public static CvsB_Nip cvsB_Nip { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.B_Nip] as CvsB_Nip; } }

        /// <summary>
        /// ボディ陰毛変更用のUIC
        /// </summary>
        public static CvsB_Underhair cvsB_Underhair { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.B_Underhair] as CvsB_Underhair; } }

        /// <summary>
        /// ボディペイント変更用のUIC
        /// </summary>
        public static CvsB_Paint cvsB_Paint { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.B_Paint] as CvsB_Paint; } }

        /// <summary>
        /// 髪変更用のUIC
        /// </summary>
        public static CvsH_Hair cvsH_Hair { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.H_Hair] as CvsH_Hair; } }

        /// <summary>
        /// 衣装変更用のUIC
        /// </summary>
        public static CvsC_Clothes cvsC_Clothes { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.C_Clothes] as CvsC_Clothes; } }

        /// <summary>
        /// アイテム変更用のUIC
        /// </summary>
        public static CvsA_Slot cvsA_Slot { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.A_Slot] as CvsA_Slot; } }

        /// <summary>
        /// 各CvsとSSCを初期化
        /// </summary>
        public static void Initialize()
        {
            // Initialize needs CustomBase to exist, since the hair and accessory screens come from
            // its control object. Length sizes both arrays, and each index is a cast SSC value, so
            // the indices stay in range when the enum values run consecutively from zero.
            CustomControl customCtrl = Singleton<CustomBase>.Instance.customCtrl;

            // Hair and accessory screens come from customCtrl, while every other screen below
            // comes from its own Singleton instance.
            var cvsH_Hair = customCtrl.cvsH_Hair;
            var cvsA_Slot = customCtrl.cvsA_Slot;

            // Both tables below use these same locals, so cvs[i] is always the screen whose
            // controller sits in ssc[i].
            var cvsF_FaceType = Singleton<CvsF_FaceType>.Instance;
            var cvsF_Mole = Singleton<CvsF_Mole>.Instance;
            var cvsF_Beard = Singleton<CvsF_Beard>.Instance;
            var cvsF_EyeLR = Singleton<CvsF_EyeLR>.Instance;
            var cvsF_EyeHL = Singleton<CvsF_EyeHL>.Instance;
            var cvsF_Eyebrow = Singleton<CvsF_Eyebrow>.Instance;
            var cvsF_Eyelashes = Singleton<CvsF_Eyelashes>.Instance;
            var cvsF_MakeupEyeshadow = Singleton<CvsF_MakeupEyeshadow>.Instance;
            var cvsF_MakeupCheek = Singleton<CvsF_MakeupCheek>.Instance;
            var cvsF_MakeupLip = Singleton<CvsF_MakeupLip>.Instance;
            var cvsF_MakeupPaint = Singleton<CvsF_MakeupPaint>.Instance;

            // Body screens; B_Skin and B_Paint each serve two SSC entries below.
            var cvsB_Skin = Singleton<CvsB_Skin>.Instance;
            var cvsB_Sunburn = Singleton<CvsB_Sunburn>.Instance;
            var cvsB_Nip = Singleton<CvsB_Nip>.Instance;
            var cvsB_Underhair = Singleton<CvsB_Underhair>.Instance;
            var cvsB_Paint = Singleton<CvsB_Paint>.Instance;

            var cvsC_Clothes = Singleton<CvsC_Clothes>.Instance;

            // 同じcvsを代入するものはまとめる　ふたつ代入する場合はローカル変数の羅列にする　取得と代入で値が変わらなくするため
            cvs = new CvsBase[Length];
            // Screens that own more than one scroll controller fill one slot each, e.g. F_Face,
            // F_Skin and F_Detail all map to the same face screen.
            cvs[(int)SSC.F_Face] = cvsF_FaceType;           // cvsF_FaceType.sscFaceType
            // A shared screen is stored once per entry rather than once per screen, so a lookup by
            // any SSC value finds it without a separate mapping.
            cvs[(int)SSC.F_Skin] = cvsF_FaceType;       // cvsF_FaceType.sscSkinType
            // Example: cvs at F_Detail and at F_Face hold the same object, while ssc at those
            // indices holds sscDetailType and sscFaceType respectively.
            cvs[(int)SSC.F_Detail] = cvsF_FaceType;       // cvsF_FaceType.sscDetailType            
            cvs[(int)SSC.F_Mole] = cvsF_Mole;          // cvsF_Mole.sscMole
            cvs[(int)SSC.F_Beard] = cvsF_Beard;        // cvsF_Beard.sscBeardType
            cvs[(int)SSC.F_Pupil] = cvsF_EyeLR;        // cvsF_EyeLR.sscPupilType
            // F_Black reuses the pupil screen; only the ssc table tells the pupil list apart from
            // the black-part list.
            cvs[(int)SSC.F_Black] = cvsF_EyeLR;    // cvsF_EyeLR.sscBlackType
            cvs[(int)SSC.F_EyeHL] = cvsF_EyeHL;           // cvsF_EyeHL.sscEyeHLType            
            cvs[(int)SSC.F_Eyebrow] = cvsF_Eyebrow;        // cvsF_Eyebrow.sscEyebrowType
            cvs[(int)SSC.F_Eyelashes] = cvsF_Eyelashes; // cvsF_Eyelashes.sscEyelashesType
            cvs[(int)SSC.F_Eyeshadow] = cvsF_MakeupEyeshadow;     // cvsF_MakeupEyeshadow.sscEyeshadowType
            cvs[(int)SSC.F_Cheek] = cvsF_MakeupCheek;       // cvsF_MakeupCheek.sscCheekType
            cvs[(int)SSC.F_Lip] = cvsF_MakeupLip;            // cvsF_MakeupLip.sscLipType
            cvs[(int)SSC.F_Paint] = cvsF_MakeupPaint;         // cvsF_MakeupPaint.sscPaintType

            cvs[(int)SSC.B_Skin] = cvsB_Skin;         // cvsB_Skin.sscSkinType
            // B_Detail reuses the body skin screen, and B_PaintLayout below reuses the body paint
            // screen.
            cvs[(int)SSC.B_Detail] = cvsB_Skin;     // cvsB_Skin.sscDetailType            
            cvs[(int)SSC.B_Sunburn] = cvsB_Sunburn;   // cvsB_Sunburn.sscSunburnType
            cvs[(int)SSC.B_Nip] = cvsB_Nip;           // cvsB_Nip.sscNipType
            cvs[(int)SSC.B_Underhair] = cvsB_Underhair;     // cvsB_Underhair.sscUnderhairType
            cvs[(int)SSC.B_Paint] = cvsB_Paint;             // cvsB_Paint.sscPaintType
            // The cvsB_Paint property reads the B_Paint index, but either index yields the same
            // screen.
            cvs[(int)SSC.B_PaintLayout] = cvsB_Paint;         // cvsB_Paint.sscPaintLayout
            
            // Hair, clothes and accessories each have a single entry.
            cvs[(int)SSC.H_Hair] = cvsH_Hair;   // cvsH_Hair.sscHairType

            cvs[(int)SSC.C_Clothes] = cvsC_Clothes;       // cvsC_Clothes.sscClothesType

            // Any SSC value not assigned above stays null in both arrays. The typed properties
            // return null rather than throwing if a slot holds another screen type, because they
            // cast with as.
            cvs[(int)SSC.A_Slot] = cvsA_Slot; // cvsA_Slot.sscAcs

            // 同じsscを代入するものはまとめない　ふたつ代入する場合はローカル変数の羅列にする　取得と代入で値が変わらなくするため
            ssc = new CustomSelectScrollController[Length];
            // Unlike cvs, every entry here is a distinct controller, even where several come from
            // one screen, so ssc[i] identifies the exact list for entry i.
            ssc[(int)SSC.F_Face] = cvsF_FaceType.sscFaceType;         // cvsF_FaceType.sscFaceType
            ssc[(int)SSC.F_Skin] = cvsF_FaceType.sscSkinType;     // cvsF_FaceType.sscSkinType
            // The three face controllers are read from the one cvsF_FaceType local that is also
            // stored at the matching cvs indices.
            ssc[(int)SSC.F_Detail] = cvsF_FaceType.sscDetailType;   // cvsF_FaceType.sscDetailType            
            ssc[(int)SSC.F_Mole] = cvsF_Mole.sscMole;            // cvsF_Mole.sscMole            
            ssc[(int)SSC.F_Beard] = cvsF_Beard.sscBeardType;     // cvsF_Beard.sscBeardType
            ssc[(int)SSC.F_Pupil] = cvsF_EyeLR.sscPupilType;     // cvsF_EyeLR.sscPupilType
            // Pupil and black-part lists both belong to cvsF_EyeLR, matching F_Pupil and F_Black
            // in cvs.
            ssc[(int)SSC.F_Black] = cvsF_EyeLR.sscBlackType; // cvsF_EyeLR.sscBlackType
            ssc[(int)SSC.F_EyeHL] = cvsF_EyeHL.sscEyeHLType;        // cvsF_EyeHL.sscEyeHLType            
            ssc[(int)SSC.F_Eyebrow] = cvsF_Eyebrow.sscEyebrowType;   // cvsF_Eyebrow.sscEyebrowType
            ssc[(int)SSC.F_Eyelashes] = cvsF_Eyelashes.sscEyelashesType;           // cvsF_Eyelashes.sscEyelashesType            
            ssc[(int)SSC.F_Eyeshadow] = cvsF_MakeupEyeshadow.sscEyeshadowType;   // cvsF_MakeupEyeshadow.sscEyeshadowType
            ssc[(int)SSC.F_Cheek] = cvsF_MakeupCheek.sscCheekType;         // cvsF_MakeupCheek.sscCheekType
            ssc[(int)SSC.F_Lip] = cvsF_MakeupLip.sscLipType;                // cvsF_MakeupLip.sscLipType
            ssc[(int)SSC.F_Paint] = cvsF_MakeupPaint.sscPaintType;           // cvsF_MakeupPaint.sscPaintType

            ssc[(int)SSC.B_Skin] = cvsB_Skin.sscSkinType;         // cvsB_Skin.sscSkinType
            // Body skin and detail lists come from cvsB_Skin, mirroring the shared B_Skin and
            // B_Detail screen entries.
            ssc[(int)SSC.B_Detail] = cvsB_Skin.sscDetailType;   // cvsB_Skin.sscDetailType            
            ssc[(int)SSC.B_Sunburn] = cvsB_Sunburn.sscSunburnType;         // cvsB_Sunburn.sscSunburnType
            ssc[(int)SSC.B_Nip] = cvsB_Nip.sscNipType;                     // cvsB_Nip.sscNipType
            ssc[(int)SSC.B_Underhair] = cvsB_Underhair.sscUnderhairType;   // cvsB_Underhair.sscUnderhairType
            ssc[(int)SSC.B_Paint] = cvsB_Paint.sscPaintType;               // cvsB_Paint.sscPaintType
            // Paint type and paint layout are separate controllers of cvsB_Paint.
            ssc[(int)SSC.B_PaintLayout] = cvsB_Paint.sscPaintLayout;         // cvsB_Paint.sscPaintLayout
            
            ssc[(int)SSC.H_Hair] = cvsH_Hair.sscHairType;        // cvsH_Hair.sscHairType

            ssc[(int)SSC.C_Clothes] = cvsC_Clothes.sscClothesType;      // cvsC_Clothes.sscClothesType

            // The array keeps the controller reference read at Initialize time; if the screen's
            // sscAcs field is reassigned later, this entry still points to the earlier object.
            ssc[(int)SSC.A_Slot] = cvsA_Slot.sscAcs; // cvsA_Slot.sscAcs
        }

        /// <summary>
        /// Drops both tables so they no longer hold the screen objects. Call Initialize again
        /// before using any property or array, since all of them index into null until then.
        /// </summary>
        public static void Free()
        {
            // Both are cleared together, so after Free the two tables are null at once.
            cvs = null;
            ssc = null;
        }
    }

}
