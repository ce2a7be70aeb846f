using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// An int kept masked in memory, so that it is not found by its value.
/// </summary>
public class FakeInt
{
    [JsonProperty]
    private int mask = Random.Range(1, int.MaxValue);
    [JsonProperty]
    private int masked;

    public FakeInt()
    {
        SetValue(0);
    }

    public void SetValue(int value)
    {
        masked = value ^ mask;
    }

    public int GetValue()
    {
        return masked ^ mask;
    }

    public string GetString()
    {
        return GetValue().ToString();
    }
}
