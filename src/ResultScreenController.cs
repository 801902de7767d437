/*
 * Builds one ribbon object per ResultScreenRibbon, cloned from a prefab chosen by the ribbon's
 * type and filled with its texts, then lets each ribbon be claimed. Claims pay out through
 * EconomySystem, possibly after an ad or a purchase callback. Ribbon data, gift images and claimed
 * ids are all indexed by ribbon position, so Initialize must run before BtnYellowColor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// The result screen: one ribbon object per ribbon (children: Message, Message2, Coins texts and the
/// Gift button), each claimed at most once.
/// </summary>
public class ResultScreenController : MonoBehaviour {
    public GameObject Panel;
    public Text Total;
    public Transform Ribbons;
    public GameObject RibbonPrefab;
    public GameObject RibbonVideoPrefab;
    public GameObject RibbonCharPrefab;

    /// <summary>
    /// gifts holds each ribbon's Gift image at that ribbon's index, and claimed holds the indexes
    /// already paid out.
    /// </summary>
    List<ResultScreenRibbon> ribbons = new List<ResultScreenRibbon>();
    List<Image> gifts = new List<Image>();
    HashSet<int> claimed = new HashSet<int>();

    public void Initialize(List<ResultScreenRibbon> _ribbons, int _total) {
        ribbons = _ribbons;

        for (int i = 0; i < ribbons.Count; i++) {
            GameObject prefab = RibbonPrefab;
            // VIDEO and CHARACTER ribbons have their own prefabs; TIMED, PURCHASE and any other
            // type use RibbonPrefab.
            if (ribbons[i].Type == ResultScreenRibbon.TYPE.VIDEO)
                prefab = RibbonVideoPrefab;
            else if (ribbons[i].Type == ResultScreenRibbon.TYPE.CHARACTER)
                prefab = RibbonCharPrefab;

            GameObject ribbon = (GameObject)Instantiate(prefab, prefab.transform.position, Quaternion.identity);
            // The name "Ribbon" + i is also how ribbons are looked up from outside.
            ribbon.name = "Ribbon" + i;
            ribbon.transform.SetParent(Ribbons);
            ribbon.transform.GetChild(0).GetComponent<Text>().text = ribbons[i].Message;
            ribbon.transform.GetChild(1).GetComponent<Text>().text = ribbons[i].Message2;
            ribbon.transform.GetChild(2).GetComponent<Text>().text = ribbons[i].Coins.ToString();
            gifts.Add(ribbon.transform.GetChild(3).GetComponent<Image>());

            // Only the plain ribbon's controller receives its ResultScreenRibbon; the other two
            // get just their index.
            if (prefab == RibbonVideoPrefab) {
                ribbon.GetComponent<RibbonGiftVideoController>().Id = i;
            }
            else if (prefab == RibbonCharPrefab) {
                ribbon.GetComponent<RibbonGiftCharController>().Id = i;
            }
            else {
                RibbonGiftController controller = ribbon.GetComponent<RibbonGiftController>();
                controller.Id = i;
                controller.ResultSR = ribbons[i];
            }

            // Prefabs are inactive, so each clone is activated only after it has been filled in.
            ribbon.SetActive(true);
        }

        Total.text = _total.ToString();
    }

    public void ShowPanel() {
        Panel.SetActive(true);
    }

    /// <summary>
    /// Claims ribbon _id for the reward _type (a ResultScreenRibbon.TYPE value).
    /// </summary>
    public void BtnYellowColor(int _id, int _type) {
        // A ribbon that was already claimed is ignored.
        if (claimed.Contains(_id))
            return;

        int _coins = ribbons[_id].Coins;

        // The reward path follows the _type argument, not ribbons[_id].Type.
        switch ((ResultScreenRibbon.TYPE)_type) {
            case ResultScreenRibbon.TYPE.TIMED:
                Claim(_id, _coins);
                break;
            case ResultScreenRibbon.TYPE.VIDEO:
                ShowOptions options = new ShowOptions();
                options.resultCallback = (ShowResult _result) => {
                    // Only an ad watched to the end pays out; a skipped or failed ad leaves the
                    // ribbon claimable.
                    if (_result == ShowResult.Finished)
                        Claim(_id, _coins);
                };
                Advertisement.Show("rewardedVideo", options);
                break;
            case ResultScreenRibbon.TYPE.CHARACTER:
                CharacterSystem characters = Game.obj._characterSystem;
                characters.UnlockCharacter(characters.GetNextLockedCharacter());
                // The coins are negated, so a ribbon showing 100 calls AddCoins(-100) and lowers
                // the total by 100 as the character's price.
                Claim(_id, -_coins);
                break;
            case ResultScreenRibbon.TYPE.PURCHASE:
                // A paid purchase stores REMOVE_ADS = 1, which keeps RewardSystem from offering
                // the purchase again, and claims the ribbon with zero coins.
                Store.Purchase("remove_ads", (bool _paid) => {
                    if (_paid) {
                        PlayerPrefs.SetInt("REMOVE_ADS", 1);
                        Claim(_id, 0);
                    }
                });
                break;
        }
    }

    void Claim(int _id, int _coins) {
        // The ribbon is marked claimed before coins are added, so a second press finds it in
        // claimed and is ignored.
        claimed.Add(_id);
        gifts[_id].color = Color.yellow;
        Game.obj._economySystem.AddCoins(_coins);
    }
}
