/*
 * Picks the character prefab matching the stored selection and hands it, with the tile and enemy
 * prefabs keyed by name, to a callback. It also finds the first character still locked and unlocks
 * a given character by recording it in PlayerPrefs, which also selects it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character prefabs (each with a HeroModel) and the path's elements. SELECTED_CHARACTER holds the
/// selected HeroModel.Id; CHARACTER_UNLOCKED_{Id} is 1 once a locked character has been won.
/// </summary>
public class CharacterSystem : MonoBehaviour {
    public GameObject[] Characters;
    public GameObject TilePrefab;
    public GameObject EnemyPrefab;

    public void GetSelectedCharacter(Action<Dictionary<string, GameObject>, GameObject> _callback) {
        int _selected = PlayerPrefs.GetInt("SELECTED_CHARACTER", 0);
        // If no HeroModel.Id matches the stored id, the first character is used; when ids repeat,
        // the last match wins.
        GameObject _selChar = Characters[0];

        foreach (GameObject character in Characters) {
            if (character.GetComponent<HeroModel>().Id == _selected)
                _selChar = character;
        }

        Dictionary<string, GameObject> elements = new Dictionary<string, GameObject>();
        elements.Add("Tile", TilePrefab);
        elements.Add("Enemy", EnemyPrefab);

        _callback(elements, _selChar);
    }

    public HeroModel GetNextLockedCharacter() {
        foreach (GameObject character in Characters) {
            HeroModel model = character.GetComponent<HeroModel>();
            // A character counts as unlocked if its prefab flag says so or if its stored key is 1.
            // The first locked one in array order is returned, and null means all are unlocked.
            if (!model.IsUnlocked && PlayerPrefs.GetInt("CHARACTER_UNLOCKED_" + model.Id, 0) == 0)
                return model;
        }

        return null;
    }

    /// <summary>
    /// _character must not be null, since its Id is read for both keys.
    /// </summary>
    public void UnlockCharacter(HeroModel _character) {
        PlayerPrefs.SetInt("CHARACTER_UNLOCKED_" + _character.Id, 1);
        PlayerPrefs.SetInt("SELECTED_CHARACTER", _character.Id);
    }
}
