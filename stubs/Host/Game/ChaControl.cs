// Stand-in for the game's character (AIChara.ChaControl): the file, the coordinate being worn,
// the accessory and hair components, and the change methods the plug-in calls, each changing
// that data. Rendering is left out: the visual calls do nothing.
using System.Runtime.CompilerServices;
using MessagePack;
using UnityEngine;

namespace AIChara
{
    public class ChaControl : MonoBehaviour
    {
        /// <summary>The accessory type that means an empty slot, and the one that means hair.</summary>
        public const int AccessoryNone = 350, AccessoryHair = 351;

        public ChaFileControl chaFile = new ChaFileControl();
        public ChaFileCoordinate nowCoordinate = new ChaFileCoordinate();
        public CmpAccessory[] cmpAccessory = new CmpAccessory[20];
        public CmpHair[] cmpHair = new CmpHair[4];

        public byte sex
        {
            get => chaFile.parameter.sex;
            set => chaFile.parameter.sex = value;
        }

        public ChaFileBody fileBody => chaFile.custom.body;

        /// <summary>Wears a copy of the file's coordinate.</summary>
        public bool ChangeNowCoordinate(bool reload = false, bool forceChange = true)
        {
            nowCoordinate.LoadBytes(chaFile.coordinate.SaveBytes());
            for (int i = 0; i < cmpAccessory.Length; i++)
                UpdateAccessoryComponent(i);
            return true;
        }

        /// <summary>Stores the coordinate being worn into the file.</summary>
        public void AssignCoordinate() => chaFile.coordinate.LoadBytes(nowCoordinate.SaveBytes());

        public bool Reload(bool noChangeClothes = false, bool noChangeHead = false, bool noChangeHair = false, bool noChangeBody = false, bool forceChange = true)
        {
            if (!noChangeClothes)
                for (int i = 0; i < cmpAccessory.Length; i++)
                    UpdateAccessoryComponent(i);
            if (!noChangeHair)
                for (int i = 0; i < cmpHair.Length; i++)
                    ChangeHair(i, chaFile.custom.hair.parts[i].id);
            return true;
        }

        public bool ChangeHead(int id, bool forceChange = false)
        {
            chaFile.custom.face.headId = id;
            return true;
        }

        /// <summary>Sets a hair part and builds its component with one bone per bundle.</summary>
        public bool ChangeHair(int kind, int id)
        {
            var parts = chaFile.custom.hair.parts[kind];
            parts.id = id;
            int bundles = id % 3 + 1;
            for (int i = 0; i < bundles; i++)
                if (!parts.dictBundle.ContainsKey(i))
                    parts.dictBundle[i] = new ChaFileHair.PartsInfo.BundleInfo();
            for (int i = bundles; parts.dictBundle.Remove(i); i++) { }
            if (cmpHair[kind] is null)
                cmpHair[kind] = new GameObject("hair" + kind, transform).AddComponent<CmpHair>();
            cmpHair[kind].boneInfo = new CmpHair.BoneInfo[bundles];
            for (int i = 0; i < bundles; i++)
                cmpHair[kind].boneInfo[i] = new CmpHair.BoneInfo();
            return true;
        }

        public void AddUpdateCMFaceTexFlags(bool inpBase, bool inpSub, bool inpPaint01, bool inpPaint02, bool inpCheek, bool inpLipLine, bool inpMole) { }
        public bool CreateFaceTexture() => true;
        public bool InitBaseCustomTextureBody() => true;
        public void ChangeCustomClothes(int kind, bool updateColor, bool updateTex01, bool updateTex02, bool updateTex03) { }
        public bool ChangeAccessoryColor(int slotNo) => true;
        public bool ChangeHairTypeAccessoryColor(int slotNo) => true;

        /// <summary>A slot of the coordinate being worn; the accessory-slot plug-in patches it for its own slots.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ChaFileAccessory.PartsInfo GetNowAccessory(int slotNo) => nowCoordinate.accessory.parts[slotNo];

        /// <summary>Stores a slot, as worn, into the file's coordinate, as the maker does after an edit.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AssignAccessory(int slotNo)
            => chaFile.coordinate.accessory.parts[slotNo] = MessagePackSerializer.Deserialize<ChaFileAccessory.PartsInfo>(MessagePackSerializer.Serialize(GetNowAccessory(slotNo)));

        /// <summary>The component of a slot's accessory; the accessory-slot plug-in patches both for its own slots.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CmpAccessory GetAccessoryComponent(int slotNo) => cmpAccessory[slotNo];

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAccessoryComponent(int slotNo, CmpAccessory cmp) => cmpAccessory[slotNo] = cmp;

        /// <summary>Puts an accessory into a slot of the coordinate being worn.</summary>
        public void ChangeAccessory(int slotNo, int type, int id, string parentKey, bool forceChange = false)
        {
            var parts = GetNowAccessory(slotNo);
            parts.type = type;
            parts.id = id;
            parts.parentKey = parentKey ?? "";
            UpdateAccessoryComponent(slotNo);
        }

        private void UpdateAccessoryComponent(int slotNo)
        {
            var parts = GetNowAccessory(slotNo);
            var cmp = GetAccessoryComponent(slotNo);
            if (cmp)
                Destroy(cmp.gameObject);
            cmp = null;
            if (parts.type != AccessoryNone)
            {
                cmp = new GameObject("ca_slot" + slotNo.ToString("00"), transform).AddComponent<CmpAccessory>();
                cmp.typeHair = parts.type == AccessoryHair;
            }
            SetAccessoryComponent(slotNo, cmp);
        }

        public bool IsAccessory(int slotNo) => slotNo >= 0 && GetAccessoryComponent(slotNo);

        public bool ChangeAccessoryParent(int slotNo, string parentStr)
        {
            GetNowAccessory(slotNo).parentKey = parentStr;
            return true;
        }

        public bool SetAccessoryPos(int slotNo, int correctNo, float value, bool add, int flags = 7) => SetAccessory(slotNo, correctNo, 0, value, add, flags);
        public bool SetAccessoryRot(int slotNo, int correctNo, float value, bool add, int flags = 7) => SetAccessory(slotNo, correctNo, 1, value, add, flags);
        public bool SetAccessoryScl(int slotNo, int correctNo, float value, bool add, int flags = 7) => SetAccessory(slotNo, correctNo, 2, value, add, flags);

        /// <summary>Sets (or adds to) the axes of one correction row that the flags name: 1 x, 2 y, 4 z.</summary>
        private bool SetAccessory(int slotNo, int correctNo, int row, float value, bool add, int flags)
        {
            var addMove = GetNowAccessory(slotNo).addMove;
            for (int axis = 0; axis < 3; axis++)
                if ((flags & 1 << axis) != 0)
                {
                    var v = addMove[correctNo, row];
                    v[axis] = add ? v[axis] + value : value;
                    addMove[correctNo, row] = v;
                }
            return true;
        }
    }
}
