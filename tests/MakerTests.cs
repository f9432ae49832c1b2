using BepInEx.Bootstrap;
using CharaCustom;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MakerBuffering.Tests
{
    public class MakerTests : MakerTest
    {
        private bool Futanari => maker.chaCtrl.chaFile.parameter.futanari;

        /// <summary>Clicks the futanari toggle of the body menu, without running a frame.</summary>
        private void ClickFutanari()
        {
            maker.customCtrl.cvsA_Slot.mainMenu.items[1].tglItem.OnPointerClick(Left);
            CvsB_SubmenuEx.Instance.tglFutanari.OnPointerClick(Left);
        }

        private void LoadingEditIsNotRecorded(int loadingFrames)
        {
            maker = MakerScene.Open(1);
            PlayerLoop.Step(loadingFrames);
            ClickFutanari();
            Assert.True(Futanari);
            PlayerLoop.Step(10);
            Assert.True(Hooked());
            Undo();
            Assert.True(Futanari);
            ClickFutanari();
            Assert.False(Futanari);
            Undo();
            Assert.True(Futanari);
            MakerScene.Close();
            PlayerLoop.Step();
        }

        [Fact]
        public void J2_An_edit_while_the_maker_loads_is_not_recorded_and_one_after_it_is()
        {
            // Without the maker API the hooks go in at the end of the first frame.
            LoadingEditIsNotRecorded(0);
            // With it they wait until it says the maker has loaded.
            Chainloader.LoadPlugin(typeof(KKAPI.KoikatuAPI));
            PlayerLoop.Step();
            LoadingEditIsNotRecorded(KKAPI.KoikatuAPI.LoadFrames - 1);
        }

        [Fact]
        public void J3_Closing_the_maker_unhooks_it_and_drops_the_history()
        {
            // A toggle that another plug-in made through the maker API, outside the maker.
            var toggle = new GameObject("Option(MakerAPI)").AddComponent<Toggle>();
            try
            {
                OpenMaker();
                Click(toggle);
                MakerScene.Close();
                PlayerLoop.Step();
                Assert.False(Hooked());
                Click(toggle);
                Click(toggle);
                Assert.True(toggle.isOn);

                OpenMaker();
                Undo();
                Assert.True(toggle.isOn);
                Click(toggle);
                Undo();
                Assert.True(toggle.isOn);
            }
            finally
            {
                Object.Destroy(toggle.gameObject);
            }
        }
    }
}
