/*
 * On Awake, instantiates a copy of damageHud under hudRoot and adds a UIFollowTarget so the text
 * tracks this object. DamagePrint then adds the given damage string in red to that HUDText.
 */
using UnityEngine;

public class ShowHudDamage : MonoBehaviour
{
    public Transform hudRoot;
    public Transform damageHud;

    private HUDText _hudText;
    private UIFollowTarget _followTarget;

	void Awake()
	{
	    Transform hudText = Instantiate(damageHud) as Transform;
        hudText.parent = hudRoot;
		hudText.localScale = new Vector3(1, 1, 1);
		hudText.position = Vector3.zero;

		_hudText = hudText.GetComponent<HUDText>();
		_followTarget = _hudText.gameObject.AddComponent<UIFollowTarget>();
		_followTarget.target = transform;	
	}

	public void DamagePrint(string _damage)
	{
	    _hudText.Add(_damage, Color.red, 0f);
	}
}
