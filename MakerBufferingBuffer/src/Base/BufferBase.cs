/*
 * Base for the undo/redo records: its constructor captures where the user is in the maker menus
 * when a change is recorded, and ChangeMenu navigates back there before a record replays its
 * value. Initialize must run before any record is constructed, because the constructor indexes the
 * static subMenu array; Free drops both static arrays. The position is three numbers: main menu
 * index, submenu entry and tab, with -1 for an entry or tab that was not captured.
 */
using CharaCustom;
using System;
using System.Linq;
using UnityEngine;

namespace MakerBuffering.Buffer.Base
{
    public class BufferBase
    {
        protected static CvsSelectWindow[] subMenu;
        /// <summary>
        /// Accessory slot buttons, looked up again whenever a record is built while an accessory
        /// slot entry is selected; being static, the array is shared by every record.
        /// </summary>
        internal static UI_ButtonEx[] btnSlot;

        protected int menuNo;
        protected int backSelect;
        protected int tab;

        public static void Initialize()
        {
            subMenu = GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu").GetComponentsInChildren<CvsSelectWindow>().ToArray();
        }

        public static void Free()
        {
            subMenu = null;
            btnSlot = null;
        }

        public BufferBase()
        {
            backSelect = -1;
            tab = -1;

            var id = MakerHook.menuNo;
            // Only main menu indexes 0 to 5 are captured; index 4 is handled as the accessory menu
            // below.
            if (id >= 0 && id < 6)
            {
                menuNo = id;

                var win = subMenu[menuNo].backSelect;
                if (win >= 0)
                {
                    // accessory
                    if (menuNo == 4 && win >= 20)
                    {
                        btnSlot = GameObject.Find("CharaCustom/CustomControl/CanvasMain/SubMenu/SubMenuAccessory/Scroll View/Viewport/Content/Category/CategoryTop").GetComponentsInChildren<UI_ButtonEx>().ToArray();
                        // Example: in menu 4 with backSelect 23, the entry is a slot button rather
                        // than a subMenu item, so 23 must be below btnSlot.Length, and the tab is
                        // read from the slot canvas.
                        if (win < btnSlot.Length)
                        {
                            backSelect = win;
                            tab = Singleton<CustomBase>.Instance.customCtrl.cvsA_Slot.GetSelectTab();
                        }
                    }
                    else if (win < subMenu[menuNo].items.Length)
                    {
                        backSelect = win;

                        var cvsBase = subMenu[menuNo].items[backSelect].cvsBase;
                        if (cvsBase != null)
                        {
                            // FindIndex yields -1 when no tab toggle is on, which ChangeMenu
                            // treats as no tab to restore.
                            tab = Array.FindIndex(cvsBase.tglTab, x => x.isOn);
                        }
                    }
                }
            }
        }

        protected virtual void ChangeMenu()
        {
            if (menuNo >= 0)
            {
                var cvsA_Slot = Singleton<CustomBase>.Instance.customCtrl.cvsA_Slot;
                // The main menu toggle is switched before the submenu entry is clicked and its tab
                // set, the same order a user would follow.
                cvsA_Slot.mainMenu.items[menuNo].tglItem.isOn = true;

                if (backSelect >= 0)
                {
                    if (menuNo == 4 && backSelect >= 20)
                    {
                        if (btnSlot != null)
                        {
                            // Clicking the stored slot button comes before setting the stored tab
                            // on the slot canvas.
                            btnSlot[backSelect].onClick.Invoke();
                            if (tab >= 0)
                            {
                                cvsA_Slot.tglTab[tab].isOn = true;
                            }
                        }
                    }
                    else
                    {
                        subMenu[menuNo].items[backSelect].btnItem.onClick.Invoke();
                        if (tab >= 0)
                        {
                            subMenu[menuNo].items[backSelect].cvsBase.tglTab[tab].isOn = true;
                        }
                    }
                }
            }
        }
    }
}
