/*
 * Keeps at most one of its tab buttons selected: selecting one unselects all the others. Each
 * enable resets the group to the default tab. Awake fills Buttons from the children when none were
 * assigned, and points each button back at this group.
 */
using UnityEngine;

public class UITabGroup : MonoBehaviour
{
    public UITabButton[] Buttons;
    protected UITabButton CurrentSelected;

    public int DefaultSelectedIdx = 0;
        //set this on Unity Inspector

    protected void Awake()
    {
        // An empty or unassigned list falls back to the UITabButtons in the children; inactive
        // ones are excluded by default.
        if( Buttons == null || Buttons.Length == 0 )
        {
            Buttons = GetComponentsInChildren<UITabButton>();
        }

        if( Buttons != null )
        {
            for(int i = 0; i < Buttons.Length; i ++)
            {
                Buttons[i].BelongToGroup = this;
            }
        }
    }

    protected void Start()
    {
        SelectDefaultTab();
    }

    protected void OnEnable()
    {
        SelectDefaultTab();
    }

    protected void SelectDefaultTab()
    {
        if( Buttons != null )
        {
            for(int i = 0; i < Buttons.Length; i ++)
            {
                Buttons[i].Unselect();
            }
            // An out-of-range index, such as -1, leaves every tab unselected.
            if( DefaultSelectedIdx >= 0 && DefaultSelectedIdx < Buttons.Length )
            {
                Buttons[DefaultSelectedIdx].Select();
            }
        }
    }

    public void SelectTheTab(UITabButton tab)
    {
        // The other tabs are unselected first, so their displays are cleared before the chosen tab
        // draws. A tab that is not in Buttons only causes the others to be unselected.
        for(int i = 0; i < Buttons.Length; i ++)
        {
            if( Buttons[i] != tab )
            {
                Buttons[i].Unselect();
            }
        }

        for (int i = 0; i < Buttons.Length; i++)
        {
            if (Buttons[i] == tab)
            {
                this.CurrentSelected = tab;
                Buttons[i].DealSelect();
                Buttons[i].DispSelected();
                break;
            }
        }
    }

    public void UnselectTheTab(UITabButton tab)
    {
        tab.DealUnSelect();
        tab.DispUnselected();

        if( this.CurrentSelected == tab )
        {
            this.CurrentSelected = null;
        }
    }
}
