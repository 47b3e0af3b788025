/*
 * Holds a reward button's state as which of three objects is active: disabled, enabled or
 * finished. Each setter activates its own object and deactivates the other two, skipping any that
 * are unassigned. Each query reports whether its object is active itself and returns false when
 * that object is unassigned.
 */
using UnityEngine;

public class PVPRewardBtnState : MonoBehaviour
{
	public GameObject showDisabel;
	
	public GameObject showEnable;
	
	public GameObject showFinish;
	
	/// <returns>true if the button is disable.</returns>
	public bool IsDisable()
	{
        if (showDisabel == null)
        {
            return false;
        }
		// activeSelf ignores parents, so this stays true even while a parent of the button is
		// hidden.
		return showDisabel.activeSelf;
	}

	/// <returns>true if the button is enable.</returns>
    public bool IsEnable()
    {
        if (showEnable == null)
        {
            return false;
        }
        return showEnable.activeSelf;
    }

	/// <returns>true if the button is finish.</returns>
    public bool IsFinish()
    {
        if (showFinish == null)
        {
            return false;
        }
        return showFinish.activeSelf;
    }
    
	/// <summary>
	/// After any setter, at most one of the assigned objects is active.
	/// </summary>
	public void SetToDisabel()
	{
        if (showDisabel != null)
        {
		    showDisabel.SetActive(true);
        }
        if (showEnable != null)
        {
            showEnable.SetActive(false);
        }
        if (showFinish != null)
        {
            showFinish.SetActive(false);
        }
	}

    public void SetToEnable()
    {
        if (showDisabel != null)
        {
            showDisabel.SetActive(false);
        }
        if (showEnable != null)
        {
            showEnable.SetActive(true);
        }
        if (showFinish != null)
        {
            showFinish.SetActive(false);
        }
    }

    public void SetToFinish()
    {
        if (showDisabel != null)
        {
            showDisabel.SetActive(false);
        }
        if (showEnable != null)
        {
            showEnable.SetActive(false);
        }
        if (showFinish != null)
        {
            showFinish.SetActive(true);
        }
    }
}
