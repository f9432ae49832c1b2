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
        public static CvsF_FaceType cvsF_FaceType { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Type] as CvsF_FaceType; } }

        /// <summary>
        /// ほくろ変更用のUIC
        /// </summary>
        public static CvsF_Mole cvsF_Mole { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Mole_Type] as CvsF_Mole; } }

        /// <summary>
        /// ひげ変更用のUIC
        /// </summary>
        public static CvsF_Beard cvsF_Beard { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Beard_Type] as CvsF_Beard; } }

        /// <summary>
        /// 瞳変更用のUIC
        /// </summary>
        public static CvsF_EyeLR cvsF_EyeLR { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Eyes_Pupil_Type] as CvsF_EyeLR; } }

        /// <summary>
        /// 光彩変更用のUIC
        /// </summary>
        public static CvsF_EyeHL cvsF_EyeHL { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Eyes_HL_Type] as CvsF_EyeHL; } }

        /// <summary>
        /// 眉毛変更用のUIC
        /// </summary>
        public static CvsF_Eyebrow cvsF_Eyebrow { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Eye_Type] as CvsF_Eyebrow; } }

        /// <summary>
        /// まつ毛変更用のUIC
        /// </summary>
        public static CvsF_Eyelashes cvsF_Eyelashes { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Eye_Lash_Type] as CvsF_Eyelashes; } }

        /// <summary>
        /// メイク・アイシャドウ変更用のUIC
        /// </summary>
        public static CvsF_MakeupEyeshadow cvsF_MakeupEyeshadow { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Eye_Shadow_Type] as CvsF_MakeupEyeshadow; } }

        /// <summary>
        /// メイク・ほほ変更用のUIC
        /// </summary>
        public static CvsF_MakeupCheek cvsF_MakeupCheek { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Cheek_Shadow_Type] as CvsF_MakeupCheek; } }

        /// <summary>
        /// メイク・くちびる変更用のUIC
        /// </summary>
        public static CvsF_MakeupLip cvsF_MakeupLip { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Lip_Color_Type] as CvsF_MakeupLip; } }

        /// <summary>
        /// 顔落書き変更用のUIC
        /// </summary>
        public static CvsF_MakeupPaint cvsF_MakeupPaint { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Face_Type_Paint_Type] as CvsF_MakeupPaint; } }

        /// <summary>
        /// ボディの肌変更用のUIC
        /// </summary>
        public static CvsB_Skin cvsB_Skin { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Body_Skin_Type] as CvsB_Skin; } }

        /// <summary>
        /// ボディ日焼け変更用のUIC
        /// </summary>
        public static CvsB_Sunburn cvsB_Sunburn { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Body_Sunburn_Type] as CvsB_Sunburn; } }

        /// <summary>
        /// ボディ乳首変更用のUIC
        /// </summary>
        public static CvsB_Nip cvsB_Nip { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Body_Nip_Type] as CvsB_Nip; } }

        /// <summary>
        /// ボディ陰毛変更用のUIC
        /// </summary>
        public static CvsB_Underhair cvsB_Underhair { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Body_Underhair_Type] as CvsB_Underhair; } }

        /// <summary>
        /// ボディペイント変更用のUIC
        /// </summary>
        public static CvsB_Paint cvsB_Paint { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Body_Paint_Type] as CvsB_Paint; } }

        /// <summary>
        /// 髪変更用のUIC
        /// </summary>
        public static CvsH_Hair cvsH_Hair { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Hair_Type] as CvsH_Hair; } }

        /// <summary>
        /// 衣装変更用のUIC
        /// </summary>
        public static CvsC_Clothes cvsC_Clothes { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Clothes_Type] as CvsC_Clothes; } }

        /// <summary>
        /// アイテム変更用のUIC
        /// </summary>
        public static CvsA_Slot cvsA_Slot { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return cvs[(int)SSC.Accessories_1_Accessories_Type] as CvsA_Slot; } }

        /// <summary>
        /// 各CvsとSSCを初期化
        /// </summary>
        public static void Initialize()
        {
            // cvs and ssc are rebuilt from the live editor on every call, so Initialize must run
            // after the custom screens exist and before any getter below is read; until then both
            // arrays are null.
            CustomControl customCtrl = Singleton<CustomBase>.Instance.customCtrl;

            var cvsH_Hair = customCtrl.cvsH_Hair;
            var cvsA_Slot = customCtrl.cvsA_Slot;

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

            var cvsB_Skin = Singleton<CvsB_Skin>.Instance;
            var cvsB_Sunburn = Singleton<CvsB_Sunburn>.Instance;
            var cvsB_Nip = Singleton<CvsB_Nip>.Instance;
            var cvsB_Underhair = Singleton<CvsB_Underhair>.Instance;
            var cvsB_Paint = Singleton<CvsB_Paint>.Instance;

            var cvsC_Clothes = Singleton<CvsC_Clothes>.Instance;

            // 同じcvsを代入するものはまとめる　ふたつ代入する場合はローカル変数の羅列にする　取得と代入で値が変わらなくするため
            cvs = new CvsBase[Length];
            // Screens that own more than one scroll controller fill consecutive slots, e.g.
            // Face_Type, Face_Type + 1 and Face_Type + 2 all map to the same face screen. This
            // relies on those enum members being adjacent in that order.
            cvs[(int)SSC.Face_Type] = cvsF_FaceType;           // cvsF_FaceType.sscFaceType
            cvs[(int)SSC.Face_Type + 1] = cvsF_FaceType;       // cvsF_FaceType.sscSkinType
            cvs[(int)SSC.Face_Type + 2] = cvsF_FaceType;       // cvsF_FaceType.sscDetailType            
            cvs[(int)SSC.Face_Mole_Type] = cvsF_Mole;          // cvsF_Mole.sscMole
            cvs[(int)SSC.Face_Beard_Type] = cvsF_Beard;        // cvsF_Beard.sscBeardType
            cvs[(int)SSC.Eyes_Pupil_Type] = cvsF_EyeLR;        // cvsF_EyeLR.sscPupilType
            cvs[(int)SSC.Eyes_Pupil_Type + 1] = cvsF_EyeLR;    // cvsF_EyeLR.sscBlackType
            cvs[(int)SSC.Eyes_HL_Type] = cvsF_EyeHL;           // cvsF_EyeHL.sscEyeHLType            
            cvs[(int)SSC.Face_Eye_Type] = cvsF_Eyebrow;        // cvsF_Eyebrow.sscEyebrowType
            cvs[(int)SSC.Face_Eye_Lash_Type] = cvsF_Eyelashes; // cvsF_Eyelashes.sscEyelashesType
            cvs[(int)SSC.Face_Eye_Shadow_Type] = cvsF_MakeupEyeshadow;     // cvsF_MakeupEyeshadow.sscEyeshadowType
            cvs[(int)SSC.Face_Cheek_Shadow_Type] = cvsF_MakeupCheek;       // cvsF_MakeupCheek.sscCheekType
            cvs[(int)SSC.Face_Lip_Color_Type] = cvsF_MakeupLip;            // cvsF_MakeupLip.sscLipType
            cvs[(int)SSC.Face_Type_Paint_Type] = cvsF_MakeupPaint;         // cvsF_MakeupPaint.sscPaintType

            cvs[(int)SSC.Body_Skin_Type] = cvsB_Skin;         // cvsB_Skin.sscSkinType
            cvs[(int)SSC.Body_Skin_Type + 1] = cvsB_Skin;     // cvsB_Skin.sscDetailType            
            cvs[(int)SSC.Body_Sunburn_Type] = cvsB_Sunburn;   // cvsB_Sunburn.sscSunburnType
            cvs[(int)SSC.Body_Nip_Type] = cvsB_Nip;           // cvsB_Nip.sscNipType
            cvs[(int)SSC.Body_Underhair_Type] = cvsB_Underhair;     // cvsB_Underhair.sscUnderhairType
            cvs[(int)SSC.Body_Paint_Type] = cvsB_Paint;             // cvsB_Paint.sscPaintType
            cvs[(int)SSC.Body_Paint_Type + 1] = cvsB_Paint;         // cvsB_Paint.sscPaintLayout
            
            cvs[(int)SSC.Hair_Type] = cvsH_Hair;   // cvsH_Hair.sscHairType

            cvs[(int)SSC.Clothes_Type] = cvsC_Clothes;       // cvsC_Clothes.sscClothesType

            cvs[(int)SSC.Accessories_1_Accessories_Type] = cvsA_Slot; // cvsA_Slot.sscAcs

            // 同じsscを代入するものはまとめない　ふたつ代入する場合はローカル変数の羅列にする　取得と代入で値が変わらなくするため
            ssc = new CustomSelectScrollController[Length];
            // Each getter above casts with "as", so a slot holding a different screen type yields
            // null rather than throwing.
            ssc[(int)SSC.Face_Type] = cvsF_FaceType.sscFaceType;         // cvsF_FaceType.sscFaceType
            ssc[(int)SSC.Face_Type + 1] = cvsF_FaceType.sscSkinType;     // cvsF_FaceType.sscSkinType
            ssc[(int)SSC.Face_Type + 2] = cvsF_FaceType.sscDetailType;   // cvsF_FaceType.sscDetailType            
            ssc[(int)SSC.Face_Mole_Type] = cvsF_Mole.sscMole;            // cvsF_Mole.sscMole            
            ssc[(int)SSC.Face_Beard_Type] = cvsF_Beard.sscBeardType;     // cvsF_Beard.sscBeardType
            ssc[(int)SSC.Eyes_Pupil_Type] = cvsF_EyeLR.sscPupilType;     // cvsF_EyeLR.sscPupilType
            ssc[(int)SSC.Eyes_Pupil_Type + 1] = cvsF_EyeLR.sscBlackType; // cvsF_EyeLR.sscBlackType
            ssc[(int)SSC.Eyes_HL_Type] = cvsF_EyeHL.sscEyeHLType;        // cvsF_EyeHL.sscEyeHLType            
            ssc[(int)SSC.Face_Eye_Type] = cvsF_Eyebrow.sscEyebrowType;   // cvsF_Eyebrow.sscEyebrowType
            ssc[(int)SSC.Face_Eye_Lash_Type] = cvsF_Eyelashes.sscEyelashesType;           // cvsF_Eyelashes.sscEyelashesType            
            ssc[(int)SSC.Face_Eye_Shadow_Type] = cvsF_MakeupEyeshadow.sscEyeshadowType;   // cvsF_MakeupEyeshadow.sscEyeshadowType
            ssc[(int)SSC.Face_Cheek_Shadow_Type] = cvsF_MakeupCheek.sscCheekType;         // cvsF_MakeupCheek.sscCheekType
            ssc[(int)SSC.Face_Lip_Color_Type] = cvsF_MakeupLip.sscLipType;                // cvsF_MakeupLip.sscLipType
            ssc[(int)SSC.Face_Type_Paint_Type] = cvsF_MakeupPaint.sscPaintType;           // cvsF_MakeupPaint.sscPaintType

            ssc[(int)SSC.Body_Skin_Type] = cvsB_Skin.sscSkinType;         // cvsB_Skin.sscSkinType
            ssc[(int)SSC.Body_Skin_Type + 1] = cvsB_Skin.sscDetailType;   // cvsB_Skin.sscDetailType            
            ssc[(int)SSC.Body_Sunburn_Type] = cvsB_Sunburn.sscSunburnType;         // cvsB_Sunburn.sscSunburnType
            ssc[(int)SSC.Body_Nip_Type] = cvsB_Nip.sscNipType;                     // cvsB_Nip.sscNipType
            ssc[(int)SSC.Body_Underhair_Type] = cvsB_Underhair.sscUnderhairType;   // cvsB_Underhair.sscUnderhairType
            ssc[(int)SSC.Body_Paint_Type] = cvsB_Paint.sscPaintType;               // cvsB_Paint.sscPaintType
            ssc[(int)SSC.Body_Paint_Type + 1] = cvsB_Paint.sscPaintLayout;         // cvsB_Paint.sscPaintLayout
            
            ssc[(int)SSC.Hair_Type] = cvsH_Hair.sscHairType;        // cvsH_Hair.sscHairType

            ssc[(int)SSC.Clothes_Type] = cvsC_Clothes.sscClothesType;      // cvsC_Clothes.sscClothesType

            ssc[(int)SSC.Accessories_1_Accessories_Type] = cvsA_Slot.sscAcs; // cvsA_Slot.sscAcs
        }

        public static void Free()
        {
            // Clearing both arrays drops references to editor objects; any getter used after this
            // throws until Initialize runs again.
            cvs = null;
            ssc = null;
        }
    }

}
