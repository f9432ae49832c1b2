/*
 * Records an accessory adjustment reset as position, rotation and scale vectors and writes either
 * set back on undo or redo. Load stores the three vectors into the slot's parts info at the
 * correction index. It then pushes each axis to the input fields and to the character's accessory
 * transform.
 */
using CharaCustom;

namespace MakerBuffering.Buffer.Info
{
    public class AcsCorrectResetBuffer : Base.BufferBase, Base.IBuffer
    {
        public CustomAcsCorrectSet acCorrect;
        private AcsCorrectResetInfo prev;
        private AcsCorrectResetInfo next;

        public AcsCorrectResetBuffer(CustomAcsCorrectSet acCorrect, AcsCorrectResetInfo prev, AcsCorrectResetInfo next)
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

        public void Load(AcsCorrectResetInfo info)
        {
            try
            {
                MakerBufferingPlugin.InsideUndoRedo = true;

                var chaControl = Singleton<CustomBase>.Instance.chaCtrl;
                var partsInfo = MoreAccessoriesAI.MoreAccessoriesHelper.GetNowAcsParts(chaControl, acCorrect.slotNo);

                // info.addMove holds three vectors in the order position, rotation, scale,
                // matching how they are passed to SetAccessoryPos, SetAccessoryRot and
                // SetAccessoryScl below.
                partsInfo.addMove[acCorrect.correctNo, 0] = info.addMove[0];
                partsInfo.addMove[acCorrect.correctNo, 1] = info.addMove[1];
                partsInfo.addMove[acCorrect.correctNo, 2] = info.addMove[2];

                for (int i = 0; i < 3; i++)
                {
                    // axis is a bit flag per component: i = 0, 1, 2 gives 1, 2, 4, so each call
                    // changes only the x, y or z of that part of the transform.
                    int axis = 1 << i;

                    acCorrect.inpPos[i].text = info.addMove[0][i].ToString();
                    chaControl.SetAccessoryPos(acCorrect.slotNo, acCorrect.correctNo, info.addMove[0][i], false, axis);
                    // The controller transform is refreshed after each position and rotation
                    // change, not after scale.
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
}
