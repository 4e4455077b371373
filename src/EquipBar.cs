/*
 * Clears the attached label's text when the component starts.
 */
using UnityEngine;

public class EquipBar : MonoBehaviour
{
    UILabel             _lbEquipBar;
    void Start()
    {
        _lbEquipBar     = gameObject.GetComponent<UILabel>();
        _lbEquipBar.text = string.Empty;
    }

}
