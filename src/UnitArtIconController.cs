/*
 * Shows the icon and count sprites only while count is positive. A count of 3 shows "ua_count_3",
 * and zero or a negative count hides both.
 */
using UnityEngine;

public class UnitArtIconController : MonoBehaviour 
{
	public UISprite icon;
	public UISprite num;
	
    private int _count = 0;
    public int count
    {
        get { return _count; }
        set
        {
            _count = value;
            
            Util.Active(num.gameObject, _count > 0);
            Util.Active(icon.gameObject, _count > 0);
            
            if (_count > 0)
            {
                num.spriteName = "ua_count_" + _count;
            }
        }
    }
	
}
