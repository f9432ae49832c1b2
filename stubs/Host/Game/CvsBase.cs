// Stand-in for the maker's screens (CharaCustom.Cvs*): each builds its controls, wires them to
// the character, and shows the character's values again in UpdateCustomUI.
using System;
using System.Collections.Generic;
using System.Linq;
using AIChara;
using UnityEngine;
using UnityEngine.UI;

namespace CharaCustom
{
    public class CvsBase : MonoBehaviour
    {
        public int SNo;
        public Toggle[] tglTab = new Toggle[0];
        private readonly List<(CustomSelectScrollController ssc, Func<int> read)> lists = new List<(CustomSelectScrollController, Func<int>)>();

        public ChaControl chaCtrl => CustomBase.Instance.chaCtrl;
        public ChaFileFace face => chaCtrl.chaFile.custom.face;
        public ChaFileBody body => chaCtrl.chaFile.custom.body;
        public ChaFileHair hair => chaCtrl.chaFile.custom.hair;
        public ChaFileParameter parameter => chaCtrl.chaFile.parameter;
        public ChaFileCoordinate nowCoordinate => chaCtrl.nowCoordinate;

        public static List<CustomSelectInfo> CreateSelectList(ChaListDefine.CategoryNo no)
            => ChaListDefine.Items(no).Select(x => new CustomSelectInfo { category = (int)no, id = x.id, name = x.name }).ToList();

        /// <summary>Picks the category of the character's sex.</summary>
        protected static ChaListDefine.CategoryNo BySex(ChaListDefine.CategoryNo male, ChaListDefine.CategoryNo female)
            => CustomBase.Instance.chaCtrl.sex == 0 ? male : female;

        /// <summary>Builds the screen's controls; called once when the maker opens.</summary>
        public virtual void Build() { }

        /// <summary>A select list whose pick writes the character through write.</summary>
        protected CustomSelectScrollController List(string name, ChaListDefine.CategoryNo category, Func<int> read, Action<int> write)
        {
            var ssc = CustomSelectScrollController.Create(name, transform);
            ssc.CreateList(CreateSelectList(category));
            ssc.onSelect = info => write(info.id);
            lists.Add((ssc, read));
            return ssc;
        }

        protected CustomSliderSet SliderSet(string name, Func<float> read, Action<float> write, float defaultValue = 0.5f)
        {
            var set = CustomSliderSet.Create(name, transform, write, defaultValue);
            sliders.Add((set, read));
            return set;
        }

        private readonly List<(CustomSliderSet set, Func<float> read)> sliders = new List<(CustomSliderSet, Func<float>)>();

        protected Toggle Toggle(string name, Func<bool> read, Action<bool> write, ToggleGroup group = null)
        {
            var toggle = new GameObject(name, transform).AddComponent<Toggle>();
            toggle.group = group;
            toggle.m_IsOn = read();
            toggle.onValueChanged.AddListener(v => write(v));
            toggles.Add((toggle, read));
            return toggle;
        }

        private readonly List<(Toggle toggle, Func<bool> read)> toggles = new List<(Toggle, Func<bool>)>();

        /// <summary>A push list of three made-up presets of four values each.</summary>
        protected CustomPushScrollController PushList(string name, Action<float[]> apply)
        {
            var psc = new GameObject(name, transform).AddComponent<CustomPushScrollController>();
            psc.CreateList(Enumerable.Range(0, 3).Select(i => new CustomPushInfo { id = i, name = name + " " + i, values = new[] { 0.2f + i * 0.2f, 0.3f + i * 0.1f, 0.4f, 0.6f - i * 0.2f } }).ToList());
            psc.onPush = info => apply(info.values);
            return psc;
        }

        protected Button Button(string name, Action onClick)
        {
            var button = new GameObject(name, transform).AddComponent<Button>();
            button.onClick.AddListener(() => onClick());
            return button;
        }

        protected CustomColorSet ColorSet(string name, Func<Color> read, Action<Color> write)
        {
            var set = CustomColorSet.Create(name, transform, write);
            colors.Add((set, read));
            return set;
        }

        private readonly List<(CustomColorSet set, Func<Color> read)> colors = new List<(CustomColorSet, Func<Color>)>();

        /// <summary>Sets a layout's width, height, X and Y sliders.</summary>
        protected static void SetLayout(float[] values, params CustomSliderSet[] sets)
        {
            for (int i = 0; i < sets.Length; i++)
                sets[i].SetSliderValue(values[i]);
        }

        /// <summary>Shows the character's values in the lists, sliders, toggles and colours.</summary>
        public virtual void UpdateCustomUI()
        {
            foreach (var (set, read) in colors)
                set.SetColor(read());
            foreach (var (ssc, read) in lists)
                ssc.SetToggleID(read());
            foreach (var (set, read) in sliders)
                set.slider.Set(read(), false);
            foreach (var (toggle, read) in toggles)
                toggle.m_IsOn = read();
        }
    }

    public class CvsF_FaceType : CvsBase
    {
        public CustomSelectScrollController sscFaceType;
        public CustomSelectScrollController sscSkinType;
        public CustomSelectScrollController sscDetailType;
        public CustomPushScrollController pscFacePreset;

        public override void Build()
        {
            sscFaceType = List("FaceType", BySex(ChaListDefine.CategoryNo.mo_head, ChaListDefine.CategoryNo.fo_head), () => face.headId, id =>
            {
                chaCtrl.ChangeHead(id, true);
                UpdateSkinList();
                face.skinId = sscSkinType.scrollerDatas[0].info.id;
                sscSkinType.SetToggleID(face.skinId);
            });
            sscSkinType = List("SkinType", BySex(ChaListDefine.CategoryNo.mo_skin_f, ChaListDefine.CategoryNo.fo_skin_f), () => face.skinId, id => face.skinId = id);
            sscDetailType = List("DetailType", BySex(ChaListDefine.CategoryNo.mo_detail_f, ChaListDefine.CategoryNo.fo_detail_f), () => face.detailId, id => face.detailId = id);
            pscFacePreset = PushList("FacePreset", values =>
            {
                var preset = new ChaFileFace { headId = face.headId, skinId = face.skinId, detailId = face.detailId, eyebrowId = 1, lipId = 2 };
                for (int i = 0; i < preset.shapeValueFace.Length; i++)
                    preset.shapeValueFace[i] = values[i % values.Length];
                chaCtrl.chaFile.custom.face = preset;
                chaCtrl.Reload(true, false, true, true);
                CustomBase.Instance.updateCustomUI = true;
            });
            UpdateSkinList();
        }

        /// <summary>Rebuilds the skin list for the head: each head has its own skins.</summary>
        public void UpdateSkinList()
        {
            var category = BySex(ChaListDefine.CategoryNo.mo_skin_f, ChaListDefine.CategoryNo.fo_skin_f);
            sscSkinType.CreateList(CreateSelectList(category).Select(x => new CustomSelectInfo { category = x.category, id = face.headId * 10 + x.id, name = x.name }).ToList());
        }
    }

    public class CvsF_Mole : CvsBase
    {
        public CustomSelectScrollController sscMole;
        public CustomPushScrollController pscMoleLayout;
        public CustomSliderSet ssMoleW, ssMoleH, ssMoleX, ssMoleY;

        public override void Build()
        {
            sscMole = List("Mole", ChaListDefine.CategoryNo.st_mole, () => face.moleId, id => face.moleId = id);
            pscMoleLayout = PushList("MoleLayout", v => SetLayout(v, ssMoleW, ssMoleH, ssMoleX, ssMoleY));
            ssMoleW = SliderSet("MoleW", () => face.moleLayout.x, v => face.moleLayout.x = v);
            ssMoleH = SliderSet("MoleH", () => face.moleLayout.y, v => face.moleLayout.y = v);
            ssMoleX = SliderSet("MoleX", () => face.moleLayout.z, v => face.moleLayout.z = v);
            ssMoleY = SliderSet("MoleY", () => face.moleLayout.w, v => face.moleLayout.w = v);
        }
    }

    public class CvsF_Beard : CvsBase
    {
        public CustomSelectScrollController sscBeardType;

        public override void Build() => sscBeardType = List("Beard", ChaListDefine.CategoryNo.mo_beard, () => face.beardId, id => face.beardId = id);
    }

    public class CvsF_EyeLR : CvsBase
    {
        public CustomSelectScrollController sscPupilType;
        public CustomSelectScrollController sscBlackType;

        public override void Build()
        {
            sscPupilType = List("Pupil", ChaListDefine.CategoryNo.st_eye, () => face.pupilId[0], id => face.pupilId[0] = id);
            sscBlackType = List("Black", ChaListDefine.CategoryNo.st_eyeblack, () => face.blackId[0], id => face.blackId[0] = id);
        }
    }

    public class CvsF_EyeHL : CvsBase
    {
        public CustomSelectScrollController sscEyeHLType;

        public override void Build() => sscEyeHLType = List("EyeHL", ChaListDefine.CategoryNo.st_eye_hl, () => face.hlId, id => face.hlId = id);
    }

    public class CvsF_Eyebrow : CvsBase
    {
        public CustomSelectScrollController sscEyebrowType;

        public override void Build() => sscEyebrowType = List("Eyebrow", ChaListDefine.CategoryNo.st_eyebrow, () => face.eyebrowId, id => face.eyebrowId = id);
    }

    public class CvsF_Eyelashes : CvsBase
    {
        public CustomSelectScrollController sscEyelashesType;

        public override void Build() => sscEyelashesType = List("Eyelashes", ChaListDefine.CategoryNo.st_eyelash, () => face.eyelashesId, id => face.eyelashesId = id);
    }

    public class CvsF_MakeupEyeshadow : CvsBase
    {
        public CustomSelectScrollController sscEyeshadowType;

        public override void Build() => sscEyeshadowType = List("Eyeshadow", ChaListDefine.CategoryNo.st_eyeshadow, () => face.eyeshadowId, id => face.eyeshadowId = id);
    }

    public class CvsF_MakeupCheek : CvsBase
    {
        public CustomSelectScrollController sscCheekType;

        public override void Build() => sscCheekType = List("Cheek", ChaListDefine.CategoryNo.st_cheek, () => face.cheekId, id => face.cheekId = id);
    }

    public class CvsF_MakeupLip : CvsBase
    {
        public CustomSelectScrollController sscLipType;

        public override void Build() => sscLipType = List("Lip", ChaListDefine.CategoryNo.st_lip, () => face.lipId, id => face.lipId = id);
    }

    public class CvsF_MakeupPaint : CvsBase
    {
        public CustomSelectScrollController sscPaintType;
        public CustomPushScrollController pscPaintLayout;
        public CustomSliderSet ssPaintW, ssPaintH, ssPaintX, ssPaintY;

        public override void Build()
        {
            sscPaintType = List("Paint", ChaListDefine.CategoryNo.st_paint, () => face.paintId, id => face.paintId = id);
            pscPaintLayout = PushList("PaintLayout", v => SetLayout(v, ssPaintW, ssPaintH, ssPaintX, ssPaintY));
            ssPaintW = SliderSet("PaintW", () => face.paintLayout.x, v => face.paintLayout.x = v);
            ssPaintH = SliderSet("PaintH", () => face.paintLayout.y, v => face.paintLayout.y = v);
            ssPaintX = SliderSet("PaintX", () => face.paintLayout.z, v => face.paintLayout.z = v);
            ssPaintY = SliderSet("PaintY", () => face.paintLayout.w, v => face.paintLayout.w = v);
        }
    }

    public class CvsB_Skin : CvsBase
    {
        public CustomSelectScrollController sscSkinType;
        public CustomSelectScrollController sscDetailType;
        public CustomSkinColorPreset hcPreset;
        public CustomColorSet csSkinColor;

        public override void Build()
        {
            csSkinColor = ColorSet("SkinColor", () => body.skinColor, c => body.skinColor = c);
            sscSkinType = List("SkinType", BySex(ChaListDefine.CategoryNo.mo_skin_b, ChaListDefine.CategoryNo.fo_skin_b), () => body.skinId, id => body.skinId = id);
            sscDetailType = List("DetailType", BySex(ChaListDefine.CategoryNo.mo_detail_b, ChaListDefine.CategoryNo.fo_detail_b), () => body.detailId, id => body.detailId = id);
            hcPreset = new GameObject("Preset", transform).AddComponent<CustomSkinColorPreset>();
            hcPreset.onClick = color =>
            {
                body.skinColor = color;
                csSkinColor.SetColor(color);
            };
            hcPreset.items = new[] { new Color(1f, 0.9f, 0.8f), new Color(0.9f, 0.7f, 0.6f), new Color(0.6f, 0.4f, 0.3f) }.Select((color, i) =>
            {
                var item = new CustomSkinColorPreset.PresetItem { button = Button("Preset" + i, () => { }), color = color };
                item.button.onClick.AddListener(() => hcPreset.onClick(item.color));
                return item;
            }).ToArray();
        }
    }

    public class CvsB_Sunburn : CvsBase
    {
        public CustomSelectScrollController sscSunburnType;

        public override void Build() => sscSunburnType = List("Sunburn", BySex(ChaListDefine.CategoryNo.mo_sunburn, ChaListDefine.CategoryNo.fo_sunburn), () => body.sunburnId, id => body.sunburnId = id);
    }

    public class CvsB_Nip : CvsBase
    {
        public CustomSelectScrollController sscNipType;

        public override void Build() => sscNipType = List("Nip", ChaListDefine.CategoryNo.st_nip, () => body.nipId, id => body.nipId = id);
    }

    public class CvsB_Underhair : CvsBase
    {
        public CustomSelectScrollController sscUnderhairType;

        public override void Build() => sscUnderhairType = List("Underhair", ChaListDefine.CategoryNo.st_underhair, () => body.underhairId, id => body.underhairId = id);
    }

    public class CvsB_Paint : CvsBase
    {
        public CustomSelectScrollController sscPaintType;
        public CustomSelectScrollController sscPaintLayout;

        public override void Build()
        {
            sscPaintType = List("Paint", ChaListDefine.CategoryNo.st_paint, () => body.paintId, id => body.paintId = id);
            sscPaintLayout = List("PaintLayout", ChaListDefine.CategoryNo.bodypaint_layout, () => body.paintLayoutId, id => body.paintLayoutId = id);
        }
    }
}

namespace CharaCustom
{
    /// <summary>The face's shape sliders.</summary>
    public class CvsF_ShapeWhole : CvsBase
    {
        public CustomSliderSet[] ssShape = new CustomSliderSet[0];

        public override void Build()
            => ssShape = Enumerable.Range(0, 8).Select(i => SliderSet("Shape" + i, () => face.shapeValueFace[i], v => face.shapeValueFace[i] = v)).ToArray();
    }

    /// <summary>The body's shape sliders.</summary>
    public class CvsB_ShapeWhole : CvsBase
    {
        public CustomSliderSet ssHeight;

        public override void Build() => ssHeight = SliderSet("Height", () => body.height, v => body.height = v);
    }
}
