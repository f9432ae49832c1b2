/*
 * Base for undo/redo entries. The constructor records which maker main menu toggle, sub-menu
 * button and tab were active when the entry was created, so that ChangeMenu can bring the UI back
 * there before a value is replayed. Initialize must run before any entry is constructed, because
 * the constructor indexes the shared static subMenu array. Free clears that array.
 */
using CharaCustom;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MakerBuffering.Buffers.Base
{
    public class BufferBase
    {
        /// <summary>
        /// Select windows under SubMenu, indexed by main menu position and shared by all entries.
        /// </summary>
        protected static CvsSelectWindow[] subMenu;

        protected Toggle tglMainMenu;
        protected UI_ButtonEx btnSubMenu;
        protected Toggle tglTab;

        public static void Initialize()
            => subMenu = GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu").GetComponentsInChildren<CvsSelectWindow>();

        public static void Free() => subMenu = null;

        public BufferBase()
        {
            CvsA_Slot acsWindow = Singleton<CustomBase>.Instance.customCtrl.cvsA_Slot;
            // FindIndex gives -1 when no main toggle is on, which leaves all three fields null.
            int main = Array.FindIndex(acsWindow.mainMenu.items, x => x.tglItem.isOn);
            if(main >= 0)
            {
                tglMainMenu = acsWindow.mainMenu.items[main].tglItem;
                if(main < subMenu.Length)
                {
                    // A negative backSelect means no sub item was chosen, so only the main toggle
                    // is recorded.
                    int sub = subMenu[main].backSelect;
                    if(sub >= 0)
                    {
                        // Main index 4 with sub 20 or more takes the accessory path. For example,
                        // main 4 with sub 23 uses the 24th button of the accessory category list
                        // instead of subMenu items.
                        if(main != 4 || sub < 20)
                        {
                            if(sub >= subMenu[main].items.Length) return;
                            btnSubMenu = subMenu[main].items[sub].btnItem;
                            // When cvsBase is null, the whole expression is null and tglTab stays
                            // null.
                            tglTab = subMenu[main].items[sub].cvsBase?.tglTab.FirstOrDefault(x => x.isOn);
                            // Menus other than 4 stop here even without a tab. Only menu 4 falls
                            // through to the SelectMenu toggle group below.
                            if(!(tglTab is null) || main != 4) return;
                        }
                        else
                        {
                            UI_ButtonEx[] accessories = GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu/SubMenuAccessory/Scroll View/Viewport/Content/Category/CategoryTop")
                                .GetComponentsInChildren<UI_ButtonEx>();
                            if(sub >= accessories.Length) return;
                            btnSubMenu = accessories[sub];
                            tglTab = acsWindow.tglTab.FirstOrDefault(x => x.isOn);
                            if(!(tglTab is null)) return;
                        }
                        tglTab = GameObject.Find("CharaCustom/CustomControl/CanvasSub/SettingWindow/WinAccessory/A_Slot/SelectMenu")
                            .GetComponent<ToggleGroup>().ActiveToggles().FirstOrDefault();
                    }
                }
            }
        }

        #region Virtual methods

        /// <summary>
        /// Restores the menu in order: main toggle, sub button click, then tab. Each step runs only
        /// if the one before it was captured; Unity's bool conversion treats destroyed objects as
        /// false.
        /// </summary>
        protected virtual void ChangeMenu()
        {
            if(tglMainMenu)
            {
                tglMainMenu.isOn = true;
                if(btnSubMenu)
                {
                    btnSubMenu.onClick.Invoke();
                    if(tglTab)
                        tglTab.isOn = true;
                }
            }
        }

        #endregion
    }
}
