/*
 * Adds a character price to the base reward data.
 */
using UnityEngine;

public class RewardCharacter : Rewards {
    public int charPrice;
}
