using UnityEngine;

/// <summary>
/// Keeps the coin total under TOTAL_COINS.
/// </summary>
public class EconomySystem : MonoBehaviour {

    public void AddCoins(int _coins) {
        int _total = PlayerPrefs.GetInt("TOTAL_COINS", 0) + _coins;
        PlayerPrefs.SetInt("TOTAL_COINS", _total);
        Game.obj.ChangeScore(_total);
    }
}
