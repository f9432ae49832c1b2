// Stand-in for the game's list categories (AIChara.ChaListDefine), with the made-up items of each
// category that the maker's lists show.
using System.Collections.Generic;

namespace AIChara
{
    public static class ChaListDefine
    {
        public enum CategoryNo
        {
            mo_head = 1, fo_head = 2, mo_skin_f = 3, fo_skin_f = 4, mo_detail_f = 5, fo_detail_f = 6,
            st_mole = 7, mo_beard = 8, st_eye = 9, st_eyeblack = 10, st_eye_hl = 11, st_eyebrow = 12,
            st_eyelash = 13, st_eyeshadow = 14, st_cheek = 15, st_lip = 16, st_paint = 17,
            mo_skin_b = 18, fo_skin_b = 19, mo_detail_b = 20, fo_detail_b = 21, mo_sunburn = 22,
            fo_sunburn = 23, st_nip = 24, st_underhair = 25, bodypaint_layout = 26,
            so_hair_b = 27, so_hair_f = 28, so_hair_s = 29, so_hair_o = 30,
            fo_top = 31, fo_bot = 32, fo_inner_t = 33, fo_inner_b = 34, fo_gloves = 35, fo_panst = 36,
            fo_socks = 37, fo_shoes = 38,
            ao_none = 350, ao_hair = 351, ao_head = 352, ao_ear = 353, ao_glasses = 354, ao_face = 355,
            ao_neck = 356, ao_shoulder = 357, ao_chest = 358, ao_waist = 359, ao_back = 360,
            ao_arm = 361, ao_hand = 362, ao_leg = 363, ao_kokan = 364
        }

        /// <summary>Three made-up items per category; ids start at 0.</summary>
        public static List<(int id, string name)> Items(CategoryNo category)
        {
            var items = new List<(int, string)>();
            for (int id = 0; id < 3; id++)
                items.Add((id, $"{category} {id}"));
            return items;
        }
    }
}
