/*
 * Spawns six random coin prefabs along an upper edge and reports the running value of coins and
 * when the last one disappears. Initialize has to be called because Start does nothing; it reads
 * the limit children first, since coin positions are computed from them. The manager and the gate
 * register as listeners on each coin. Each disappearing coin is removed and destroyed, hides the
 * gate sprite and resets its idle time. Its value is added through OnCoinSum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : DispatchingMonoBehaviour
{

    public List<CoinBehavior> coinPrefabList = new List<CoinBehavior>();
    private List<CoinBehavior> coinObjectList;
    private Transform coinUpLimit;
    private Transform coinLeftLimit;
    private Transform coinRightLimit;
    private CoinGate coinGate;
    private Transform coinEnterPosition;
    private Transform coinInsidePosition;
    private Transform coinInsideDownPosition;
    private AudioSource coinsFallingSound;
    private float sum;

    void Start()
    {
    }

    public void Initialize()
    { 
        coinsFallingSound = transform.Find("CoinsFallingSound").audio;
        // The falling sound starts half a second after setup rather than immediately.
        Invoke("PlayCoinsFallingSound", 0.5f);
        InitiateCoinLimits();
        InitiateCoins();
    }

    private void InitiateCoinLimits()
    {
        coinUpLimit = transform.Find("coinUpLimit");
        coinLeftLimit = transform.Find("coinLeftLimit");
        coinRightLimit = transform.Find("coinRightLimit");
    }

    private void InitiateCoins()
    {
        coinGate = UnityObjectHelper.FindObjectByType<CoinGate>();
        // Needs the limits from InitiateCoinLimits, which GenerateRandomPosition reads.
        coinObjectList = GenerateNCoins(6);
        foreach (var item in coinObjectList)
        {
            item.AddEventListener(gameObject);
            item.AddEventListener(coinGate.gameObject);
            item.coinDownLimit = transform.Find("coinDownLimit");
            item.coinRightLimit = transform.Find("coinRightLimit");
            item.coinLeftLimit = transform.Find("coinLeftLimit");
        }
    }

    void Update()
    {

    }

    public void OnCoinDisappeared(CoinBehavior coin)
    {
        coinObjectList.Remove(coin);
        Destroy(coin.gameObject);
        coinGate.HideGateSprite();
        coinGate.ResetIdleTime();
        // Reaching zero only happens once, when the last of the six coins is removed.
        if (coinObjectList.Count == 0)
        {
            DispatchMessage("OnAllCoinEntered", this);
        }
    }

    private void OnCoinSum(CoinBehavior coin)
    {
        // The sum carries across calls and nothing in this class resets it.
        sum += coin.value;
        DispatchMessage("OnDisplayCoinsSum", sum);
    }

    List<CoinBehavior> GenerateNCoins(int count)
    {
        List<CoinBehavior> coinList = new List<CoinBehavior>();
        for (int i = 0; i < count; i++)
        {
            int index = Mathf2.BetterRandomInt(0, coinPrefabList.Count-1);
            var coin = Instantiate(coinPrefabList[index]) as CoinBehavior;
            coin.transform.parent = gameObject.transform;
            coin.transform.localPosition = GenerateRandomPosition();
            coinList.Add(coin);
        }
        return coinList;
    }

    private Vector3 GenerateRandomPosition()
    {
        var minX = coinLeftLimit.localPosition.x;
        var maxX = coinRightLimit.localPosition.x;
        var position = coinUpLimit.localPosition;
        // Random.value lies between 0 and 1, so x falls between the left and right limits. With
        // left -2, right 2 and value 0.25, x is -1. The y and z values are those of coinUpLimit.
        var xPos = UnityEngine.Random.value * (maxX - minX) + minX;
        position = Vector3Helper.ModifyX(position, xPos);
        return position;
    }

    void PlayCoinsFallingSound()
    {
        coinsFallingSound.Play();
    }
}
