/*
 * Numbers character-maker categories without gaps from 0 to 23. The F_ entries take 0 to 13, the
 * B_ entries 14 to 20, then H_Hair is 21, C_Clothes 22 and A_Slot 23. Because the values are
 * explicit, reordering the names does not change their numbers.
 */
using HarmonyLib;
using Illusion.Extensions;
using UnityEngine;
using AIChara;
using Manager;
using UnityEngine.UI;
using MakerBuffering.Buffers;
using MakerBuffering.Buffers.Base;
using MakerBuffering.Buffers.Wrapper;
using ExtensibleSaveFormat;
using MessagePack;

namespace MakerBuffering
{
    public enum SSC
    {
        F_Face = 0, F_Skin = 1, F_Detail = 2, F_Mole = 3, F_Beard = 4,
        F_Pupil = 5, F_Black = 6, F_EyeHL = 7, F_Eyebrow = 8, F_Eyelashes = 9, F_Eyeshadow = 10,
        F_Cheek = 11, F_Lip = 12, F_Paint = 13,
        B_Skin = 14, B_Detail = 15, B_Sunburn = 16, B_Nip = 17, B_Underhair = 18, B_Paint = 19, B_PaintLayout = 20,
        H_Hair = 21,
        C_Clothes = 22,
        A_Slot = 23
    }
}
