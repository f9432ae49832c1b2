// Stand-in for the game's character data (AIChara): the card with its parts, the coordinate with
// clothes and accessories, and the part classes with the fields the plug-in reads, serialized
// with MessagePack. The card layout is the stand-in's own: an optional PNG, a header, then a
// block per part (name, length, bytes), the extended data last as "KKEx". Loading leaves the
// parts that the bytes lack as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ExtensibleSaveFormat;
using MessagePack;
using UnityEngine;

namespace AIChara
{
    public static class ChaFileDefine
    {
        public static readonly Version ChaFileVersion = new Version("1.0.0");
        public static readonly Version ChaFileClothesVersion = new Version("1.0.0");
        public const string CharaMark = "【AIS_Chara】";
        public const string ClothesMark = "【AIS_Clothes】";

        public enum CoordinateType { FaceMakeup = 0 }
    }

    [MessagePackObject(true)]
    public class ChaFileFace
    {
        public int version;
        public int headId;
        public int skinId;
        public int detailId;
        public float[] shapeValueFace = new float[8];
        public int moleId;
        public Vector4 moleLayout = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        public int beardId;
        public int[] pupilId = new int[2];
        public int[] blackId = new int[2];
        public int hlId;
        public int eyebrowId;
        public int eyelashesId;
        public int eyeshadowId;
        public int cheekId;
        public int lipId;
        public int paintId;
        public Vector4 paintLayout = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);

        /// <summary>Fills what an older version lacks.</summary>
        public void ComplementWithVersion()
        {
            if (shapeValueFace == null || shapeValueFace.Length < 8)
                Array.Resize(ref shapeValueFace, 8);
            pupilId = pupilId ?? new int[2];
            blackId = blackId ?? new int[2];
            version = 1;
        }
    }

    [MessagePackObject(true)]
    public class ChaFileBody
    {
        public Color skinColor = new Color(0.8f, 0.7f, 0.6f);
        public int skinId;
        public int detailId;
        public int sunburnId;
        public int nipId;
        public int underhairId;
        public int paintId;
        public int paintLayoutId;
        public float height = 0.5f;
    }

    [MessagePackObject(true)]
    public class ChaFileHair
    {
        public bool sameSetting = true;
        public bool autoSetting = true;
        public bool ctrlTogether;
        public int shaderType;
        public PartsInfo[] parts = { new PartsInfo(), new PartsInfo(), new PartsInfo(), new PartsInfo() };

        [MessagePackObject(true)]
        public class PartsInfo
        {
            public int id;
            public Color baseColor = new Color(0.3f, 0.2f, 0.1f);
            public Color topColor = new Color(0.4f, 0.3f, 0.2f);
            public Color underColor = new Color(0.2f, 0.1f, 0.1f);
            public Color specular = new Color(0.5f, 0.5f, 0.5f);
            public float metallic;
            public float smoothness = 0.5f;
            public Dictionary<int, BundleInfo> dictBundle = new Dictionary<int, BundleInfo>();

            [MessagePackObject(true)]
            public class BundleInfo
            {
                public Vector3 moveRate;
                public Vector3 rotRate;
                public bool noShake;
            }
        }
    }

    [MessagePackObject(true)]
    public class ChaFileCustom
    {
        public const string BlockName = "Custom";

        public ChaFileFace face = new ChaFileFace();
        public ChaFileBody body = new ChaFileBody();
        public ChaFileHair hair = new ChaFileHair();
    }

    [MessagePackObject(true)]
    public class ChaFileParameter
    {
        public const string BlockName = "Parameter";

        public byte sex;
        public string fullname = "";
        public int birthMonth = 1;
        public int birthDay = 1;
        public bool futanari;
        public int personality;
        public int[] status = new int[3];
    }

    [MessagePackObject(true)]
    public class ChaFileParameter2
    {
        public const string BlockName = "Parameter2";

        public int personality;
    }

    [MessagePackObject(true)]
    public class ChaFileGameInfo
    {
        public const string BlockName = "GameInfo";

        public bool gameRegistration;
    }

    [MessagePackObject(true)]
    public class ChaFileGameInfo2
    {
        public const string BlockName = "GameInfo2";

        public int favor;
    }

    [MessagePackObject(true)]
    public class ChaFileStatus
    {
        public const string BlockName = "Status";

        public bool visibleSon;
        public bool[] showAccessory = new bool[20];
        public bool eyesSameSetting = true;
    }

    [MessagePackObject(true)]
    public class ChaFileClothes
    {
        public PartsInfo[] parts = new PartsInfo[8];

        public ChaFileClothes()
        {
            for (int i = 0; i < parts.Length; i++)
                parts[i] = new PartsInfo();
        }

        [MessagePackObject(true)]
        public class PartsInfo
        {
            public int id;
            public ColorInfo[] colorInfo = { new ColorInfo(), new ColorInfo(), new ColorInfo() };

            [MessagePackObject(true)]
            public class ColorInfo
            {
                public Color baseColor = Color.white;
                public Color patternColor = Color.white;
                public float glossPower = 0.5f;
            }
        }
    }

    [MessagePackObject(true)]
    public class ChaFileAccessory
    {
        public PartsInfo[] parts = new PartsInfo[20];

        public ChaFileAccessory()
        {
            for (int i = 0; i < parts.Length; i++)
                parts[i] = new PartsInfo();
        }

        [MessagePackObject(true)]
        public class PartsInfo
        {
            public int type = 350;
            public int id;
            public string parentKey = "";
            public Vector3[,] addMove = new Vector3[2, 3] { { Vector3.zero, Vector3.zero, Vector3.one }, { Vector3.zero, Vector3.zero, Vector3.one } };
            public ColorInfo[] colorInfo = { new ColorInfo(), new ColorInfo(), new ColorInfo(), new ColorInfo() };
            public int hideCategory;
            public bool noShake;

            [MessagePackObject(true)]
            public class ColorInfo
            {
                public Color color = Color.white;
                public float glossPower = 0.5f;
                public float metallicPower;
                public float smoothnessPower = 0.5f;
            }
        }
    }

    public class ChaFileCoordinate
    {
        public const string BlockName = "Coordinate";

        public ChaFileClothes clothes = new ChaFileClothes();
        public ChaFileAccessory accessory = new ChaFileAccessory();
        public string coordinateName = "";
        public byte[] pngData;

        public byte[] SaveBytes() => MessagePackSerializer.Serialize((clothes, accessory));

        public bool LoadBytes(byte[] data)
        {
            (clothes, accessory) = MessagePackSerializer.Deserialize<(ChaFileClothes, ChaFileAccessory)>(data);
            return true;
        }

        /// <summary>Reads what ChaFileCoordinateExtentions.SaveFile writes, its extended data included.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadFile(Stream st, int lang)
        {
            var br = new BinaryReader(st);
            Png.Skip(br);
            if (br.ReadInt32() != 100 || br.ReadString() != ChaFileDefine.ClothesMark)
                return false;
            br.ReadString();
            br.ReadInt32();
            coordinateName = br.ReadString();
            LoadBytes(br.ReadBytes(br.ReadInt32()));
            // In the game, this extended-data read and the CoordinateBeingLoaded event come from
            // ExtensibleSaveFormat's patches on the load, not from the game's own method; here
            // LoadFile does both itself.
            var data = new Dictionary<string, PluginData>();
            if (st.Position < st.Length && br.ReadString() == "KKEx")
            {
                br.ReadInt32();
                data = MessagePackSerializer.Deserialize<Dictionary<string, PluginData>>(br.ReadBytes(br.ReadInt32()));
            }
            ExtendedSave.SetAllExtendedData(this, data);
            ExtendedSave.CoordinateReadEvent(this);
            return true;
        }
    }

    public class ChaFile
    {
        public ChaFileCustom custom = new ChaFileCustom();
        public ChaFileCoordinate coordinate = new ChaFileCoordinate();
        public ChaFileParameter parameter = new ChaFileParameter();
        public ChaFileParameter2 parameter2 = new ChaFileParameter2();
        public ChaFileGameInfo gameinfo = new ChaFileGameInfo();
        public ChaFileGameInfo2 gameinfo2 = new ChaFileGameInfo2();
        public ChaFileStatus status = new ChaFileStatus();
        public byte[] pngData;

        /// <summary>The names of the card's blocks, in the card's order after the PNG.</summary>
        public static readonly string[] BlockNames = { ChaFileCustom.BlockName, ChaFileCoordinate.BlockName, ChaFileParameter.BlockName, ChaFileParameter2.BlockName, ChaFileGameInfo.BlockName, ChaFileGameInfo2.BlockName, ChaFileStatus.BlockName };

        public byte[] GetCustomBytes() => MessagePackSerializer.Serialize(custom);
        public byte[] GetCoordinateBytes() => coordinate.SaveBytes();
        public byte[] GetParameterBytes() => MessagePackSerializer.Serialize(parameter);
        public byte[] GetParameter2Bytes() => MessagePackSerializer.Serialize(parameter2);
        public byte[] GetGameInfoBytes() => MessagePackSerializer.Serialize(gameinfo);
        public byte[] GetGameInfo2Bytes() => MessagePackSerializer.Serialize(gameinfo2);
        public byte[] GetStatusBytes() => MessagePackSerializer.Serialize(status);

        /// <summary>Writes every part of the character, the extended data last.</summary>
        public bool SaveFile(Stream st, bool savePng, int lang)
        {
            var bw = new BinaryWriter(st);
            if (savePng && pngData != null)
                bw.Write(pngData);
            bw.Write(100);
            bw.Write(ChaFileDefine.CharaMark);
            bw.Write(ChaFileDefine.ChaFileVersion.ToString());
            bw.Write(lang);
            var blocks = new[] { GetCustomBytes(), GetCoordinateBytes(), GetParameterBytes(), GetParameter2Bytes(), GetGameInfoBytes(), GetGameInfo2Bytes(), GetStatusBytes() };
            for (int i = 0; i < blocks.Length; i++)
            {
                bw.Write(BlockNames[i]);
                bw.Write(blocks[i].Length);
                bw.Write(blocks[i]);
            }
            // In the game, ExtensibleSaveFormat's patches raise CardBeingSaved and write the
            // extended data; here SaveFile does both, and raises the event before serializing so
            // that what handlers set is written into the card.
            ExtendedSave.CardWriteEvent(this);
            var data = MessagePackSerializer.Serialize(ExtendedSave.GetAllExtendedData(this));
            bw.Write("KKEx");
            bw.Write(3);
            bw.Write(data.Length);
            bw.Write(data);
            bw.Flush();
            return true;
        }

        /// <summary>Reads the blocks the bytes hold; the status is skipped when asked.</summary>
        public bool LoadFile(Stream st, int lang, bool noLoadPNG = false, bool noLoadStatus = true)
        {
            var br = new BinaryReader(st);
            Png.Skip(br);
            if (br.ReadInt32() != 100 || br.ReadString() != ChaFileDefine.CharaMark)
                return false;
            br.ReadString();
            br.ReadInt32();
            // The game's card finds its blocks through a header that lists each block's name,
            // position and size; here blocks are read one after another by name until the stream
            // ends, and names that LoadBlock does not know are read and dropped.
            while (st.Position < st.Length)
            {
                string name = br.ReadString();
                if (name == "KKEx")
                {
                    br.ReadInt32();
                    ExtendedSave.SetAllExtendedData(this, MessagePackSerializer.Deserialize<Dictionary<string, PluginData>>(br.ReadBytes(br.ReadInt32())));
                    ExtendedSave.CardReadEvent(this);
                    continue;
                }
                LoadBlock(name, br.ReadBytes(br.ReadInt32()), noLoadStatus);
            }
            return true;
        }

        private void LoadBlock(string name, byte[] bytes, bool noLoadStatus)
        {
            switch (name)
            {
                case ChaFileCustom.BlockName: custom = MessagePackSerializer.Deserialize<ChaFileCustom>(bytes); break;
                case ChaFileCoordinate.BlockName: coordinate.LoadBytes(bytes); break;
                case ChaFileParameter.BlockName: parameter = MessagePackSerializer.Deserialize<ChaFileParameter>(bytes); break;
                case ChaFileParameter2.BlockName: parameter2 = MessagePackSerializer.Deserialize<ChaFileParameter2>(bytes); break;
                case ChaFileGameInfo.BlockName: gameinfo = MessagePackSerializer.Deserialize<ChaFileGameInfo>(bytes); break;
                case ChaFileGameInfo2.BlockName: gameinfo2 = MessagePackSerializer.Deserialize<ChaFileGameInfo2>(bytes); break;
                case ChaFileStatus.BlockName when !noLoadStatus: status = MessagePackSerializer.Deserialize<ChaFileStatus>(bytes); break;
            }
        }
    }

    public class ChaFileControl : ChaFile
    {
        /// <summary>Loads the chosen parts of a card file, straight into this file's parts.</summary>
        public bool LoadFileLimited(string filename, byte sex = byte.MaxValue, bool face = true, bool body = true, bool hair = true, bool parameter = true, bool coordinate = true)
        {
            var card = new ChaFileControl();
            using (var st = File.OpenRead(filename))
                if (!card.LoadFile(st, 0, true, true))
                    return false;
            if (face) custom.face = card.custom.face;
            if (body) custom.body = card.custom.body;
            if (hair) custom.hair = card.custom.hair;
            if (parameter) this.parameter = card.parameter;
            if (coordinate)
            {
                this.coordinate.LoadBytes(card.coordinate.SaveBytes());
                ExtendedSave.SetAllExtendedData(this.coordinate, ExtendedSave.GetAllExtendedData(card.coordinate));
            }
            ExtendedSave.SetAllExtendedData(this, ExtendedSave.GetAllExtendedData(card));
            return true;
        }
    }

    internal static class Png
    {
        private static readonly byte[] Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>Moves past a PNG image at the reader's position, if there is one.</summary>
        public static void Skip(BinaryReader br)
        {
            var st = br.BaseStream;
            long start = st.Position;
            if (st.Length - start < 8 || !br.ReadBytes(8).SequenceEqual(Signature))
            {
                st.Position = start;
                return;
            }
            string type;
            do
            {
                var len = br.ReadBytes(4);
                type = new string(Array.ConvertAll(br.ReadBytes(4), b => (char)b));
                st.Position += (len[0] << 24 | len[1] << 16 | len[2] << 8 | len[3]) + 4;
            }
            while (type != "IEND");
        }
    }

    public class CmpAccessory : MonoBehaviour
    {
        public bool typeHair;
    }

    public class CmpHair : MonoBehaviour
    {
        public BoneInfo[] boneInfo = new BoneInfo[0];

        public class BoneInfo
        {
            public Vector3 moveRate;
            public Vector3 rotRate;
        }
    }
}
