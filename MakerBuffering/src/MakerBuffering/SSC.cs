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
    /// <summary>
    /// Values are explicit and consecutive from 0 to 23; a new member needs its own number so
    /// existing values stay unchanged.
    /// </summary>
    public enum SSC
    {
        Face_Type = 0, Face_Skin_Type = 1, Face_Detail_Type = 2, Face_Mole_Type = 3, Face_Beard_Type = 4,
        Eyes_Pupil_Type = 5, Eyes_Black_Type = 6, Eyes_HL_Type = 7, Face_Eye_Type = 8, Face_Eye_Lash_Type = 9, Face_Eye_Shadow_Type = 10,
        Face_Cheek_Shadow_Type = 11, Face_Lip_Color_Type = 12, Face_Type_Paint_Type = 13,
        Body_Skin_Type = 14, Body_Detail_Type = 15, Body_Sunburn_Type = 16, Body_Nip_Type = 17, Body_Underhair_Type = 18, Body_Paint_Type = 19, Body_Paint_Layout_Type = 20,
        Hair_Type = 21,
        Clothes_Type = 22,
        Accessories_1_Accessories_Type = 23
    }
}
