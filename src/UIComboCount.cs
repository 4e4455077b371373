/*
 * Shows combos above 2 by sliding the label in from x -300 to the centre in 0.1 seconds, then
 * shrinking it to nothing after a 2-second delay. The number shown is the combo minus 2, so a
 * combo of 5 shows 3. ResetPos restores the position and scale before each show.
 */
using UnityEngine;

public class UIComboCount : MonoBehaviour
{
    public UILabel label;
    private Vector3 _startPos;
    private Vector3 _endPos;

    void Start()
    {
        _startPos = new Vector3(-300, 0, 0);
        _endPos = new Vector3(0, 0, 0);
    }

    public void ComboEffect(int comboCount)
    {
        if(comboCount > 2)
        {
            ResetPos();
            label.text = "" + (comboCount - 2);

            TweenPosition UI = TweenPosition.Begin(gameObject, 0.1f, _endPos);
            UI.method = UITweener.Method.EaseInOut;

            TweenScale SC = TweenScale.Begin(gameObject, 0.2f, Vector3.zero);
            SC.method = UITweener.Method.EaseInOut;
            SC.delay = 2f;
        }
    }

    void ResetPos()
    {
        transform.localPosition = _startPos;
        transform.localScale = new Vector3(1, 1, 1);
    }
}
