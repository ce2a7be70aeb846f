using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts a text up or down to the total that an event brings, over about half a second.
/// </summary>
public class ChangingNumber : MonoBehaviour
{
    Text numberText;
    int shown;
    int target;
    int step;

    public void Init(EVENT_TYPE type, Text text)
    {
        numberText = text;
        EventManager.StartListening(type, OnNumberChanged);
    }

    void OnNumberChanged(object total)
    {
        shown = int.Parse(numberText.text);
        target = (int)total;
        step = System.Math.Max(1, System.Math.Abs(target - shown) / 30);
    }

    void Update()
    {
        if (shown == target)
        {
            return;
        }
        shown = shown < target ? Mathf.Min(shown + step, target) : System.Math.Max(shown - step, target);
        numberText.text = shown.ToString();
    }
}
