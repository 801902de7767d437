using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rewards offered after a run. NEXT_GIFT holds when the next free gift is due, in Unix seconds.
/// </summary>
public class RewardSystem : MonoBehaviour {
    public int giftCoins = 20;
    public int giftMinutes = 30;
    public int videoCoins = 10;

    public List<Rewards> GetRewards() {
        List<Rewards> rewards = new List<Rewards>();

        int _now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (_now >= PlayerPrefs.GetInt("NEXT_GIFT", 0)) {
            PlayerPrefs.SetInt("NEXT_GIFT", _now + giftMinutes * 60);
            rewards.Add(new Rewards { type = Rewards.TYPE.TIMED, coins = giftCoins });
        }

        rewards.Add(new Rewards { type = Rewards.TYPE.VIDEO, coins = videoCoins });

        // Negative coins tell how many are still missing for the next character.
        HeroModel _next = Game.obj._characterSystem.GetNextLockedCharacter();
        if (_next != null) {
            int _total = PlayerPrefs.GetInt("TOTAL_COINS", 0);
            RewardCharacter reward = new RewardCharacter();
            reward.type = Rewards.TYPE.CHARACTER;
            reward.charPrice = _next.Price;
            reward.coins = _total >= _next.Price ? _next.Price : _total - _next.Price;
            rewards.Add(reward);
        }

        if (PlayerPrefs.GetInt("REMOVE_ADS", 0) == 0) {
            rewards.Add(new Rewards { type = Rewards.TYPE.PURCHASE });
        }

        return rewards;
    }
}
