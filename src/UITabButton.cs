using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base tab; a group calls Deal before Disp when changing selection, and subclasses override both.
/// </summary>
public class UITabButton : MonoBehaviour
{

    public enum EState
    {
        Selected = 0,
        Unselected = 1
    }

    protected EState State;


    /// <summary>
    /// With no group, Select and Unselect do nothing.
    /// </summary>
    public UITabGroup BelongToGroup;
        //set this in Unity Inspector



    public virtual void Select()
    {
        if( BelongToGroup != null )
        {
            BelongToGroup.SelectTheTab(this);
        }
    }

    public virtual void Unselect()
    {
        if( BelongToGroup != null )
        {
            BelongToGroup.UnselectTheTab(this);
        }
    }

    public virtual void DispSelected()
    {
        //to be derived
    }

    public virtual void DispUnselected()
    {
        //to be derived
    }

    public virtual void DealSelect()
    {
        //to be derived
    }

    public virtual void DealUnSelect()
    {
        //to be derived
    }

}
