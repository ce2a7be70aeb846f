/*
 * Shows the player's coin total and plays coin-flight effects that end at the coin icon. On Start
 * the text is bound to a ChangingNumber for the text-animation event and seeded from the saved
 * coin count. While the panel is enabled, it listens for three coin events. The fly event takes a
 * float array [count, x, y] and bursts up to 20 pooled coins outward from (x, y) before flying
 * them to coinObj. The hit event takes a Vector3 and flies one coin there plus a burst effect.
 * Every spawned object goes back to the pool when its flight ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TelsaVio;

public class UIGoldPanel : MonoBehaviour
{
    public Text coinText;
    public GameObject coinObj;
    void Start()
    {
        // The text is also set directly from save data, so it shows a value before any animation
        // event arrives.
        coinText.GetComponent<ChangingNumber>().Init(EVENT_TYPE.OnCoinChangeTextAnimation, coinText);
        coinText.text = TSingleton<Global>.Singleton.m_SaveManager.GetCoin().ToString();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        // Listeners added here are removed in OnDisable, so coin events only reach this panel
        // while it is active.
        EventManager.StartListening(EVENT_TYPE.OnCoinChanged, OnCoinChanged);
        EventManager.StartListening(EVENT_TYPE.OnCoinChangeFlyAnimation, OnCoinChangeAnimation);
        EventManager.StartListening(EVENT_TYPE.OnHitCoin, OnHitCoin);

    }

    void OnDisable()
    {

        EventManager.StopListening(EVENT_TYPE.OnCoinChanged, OnCoinChanged);
        EventManager.StopListening(EVENT_TYPE.OnCoinChangeFlyAnimation, OnCoinChangeAnimation);
        EventManager.StopListening(EVENT_TYPE.OnHitCoin, OnHitCoin);

    }

    void OnCoinChanged(object pram)
    {

    }

    void UICoinShow(object t)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
    }

    void OnCoinChangeAnimation(object pram)
    {
        // pram must be a float[] with at least three entries: coin count, world x, world y. For
        // example {35, 0, 1} spawns Mathf.Min(20, 35) = 20 coins at (0, 1).
        float[] prams = (float[])pram;
        Vector3 pos = new Vector3(prams[1], prams[2]);
        for (int i = 0; i < Mathf.Min(20, (int)prams[0]); i++)
        {
            GameObject coin = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("coin", PREFAB_TYPE.EFFECT);
            coin.transform.SetParent(this.transform.parent);
            // Each coin grows from zero to full size over 0.4 s while scattering to a random point
            // within ±1 unit of the start.
            coin.transform.localScale = Vector3.zero;
            coin.transform.position = pos;

            coin.transform
                .DOMove(pos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)), 0.4f)
                .SetEase(Ease.OutBack);

            coin.transform
                .DOScale(1, 0.4f)
                .SetEase(Ease.OutBack);

            // The 0.4–0.7 s wait is never shorter than the 0.4 s burst, and the random value
            // staggers when coins arrive at coinObj.
            float flightDelay = Random.Range(0.4f, 0.7f);
            coin.transform
                .DOBlendableLocalRotateBy(new Vector3(0, 0, Random.Range(0, 100) >= 50 ? 360 : -360), 0.7f, RotateMode.FastBeyond360)
                .SetDelay(flightDelay)
                .SetEase(Ease.OutQuad);
            coin.transform
                .DOMove(coinObj.transform.position, 0.7f)
                .SetDelay(flightDelay)
                .SetEase(Ease.OutQuad);
            // Delay plus the 0.7 s flight is exactly when the spin and move tweens end, so the
            // coin returns to the pool on arrival.
            DOVirtual.DelayedCall(0.7f + flightDelay, delegate
            {
                TSingleton<PrefabPoolManager>.Singleton.DespawnObject(coin, PREFAB_TYPE.EFFECT);
            });
        }
    }

    void OnHitCoin(object pram)
    {
        Vector3 pos = (Vector3)pram;
        GameObject coin = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("coin", PREFAB_TYPE.EFFECT);
        coin.transform.SetParent(this.transform.parent);
        coin.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        coin.transform.position = pos;
        // Punches from 0.9 to 2 in 0.07 s, then settles to 1.2 starting at 0.07 s, while the
        // flight waits 0.15 s.
        coin.transform
            .DOScale(2, 0.07f)
            .SetEase(Ease.OutQuad);
        coin.transform
            .DOScale(1.2f, 0.25f)
            .SetEase(Ease.OutQuad)
            .SetDelay(0.07f);
        float flightDelay = 0.15f;
        coin.transform
            .DOMove(coinObj.transform.position, 0.7f)
            .SetDelay(flightDelay)
            .SetEase(Ease.OutQuad);

        GameObject effect = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("skillball_boom", PREFAB_TYPE.EFFECT);
        effect.transform.localScale = new Vector3(2, 2, 2);
        effect.transform.position = pos;

        // Both coin and burst effect are released together at 0.85 s.
        DOVirtual.DelayedCall(0.7f + flightDelay, delegate
        {
            TSingleton<PrefabPoolManager>.Singleton.DespawnObject(coin, PREFAB_TYPE.EFFECT);
            TSingleton<PrefabPoolManager>.Singleton.DespawnObject(effect, PREFAB_TYPE.EFFECT);
        });
    }
}
