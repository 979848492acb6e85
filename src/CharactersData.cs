/*
 * Holds the list of playable characters, each with a preset number, model, cost and purchase flag,
 * and finds entries by preset number. On Start it localizes every name, restores each purchase
 * flag from encrypted stored values, and points the character selection UI at the current preset.
 */
using System;
using UnityEngine;


public class CharactersData : MonoBehaviour
{
    [Serializable]
    public class Character
    {
        [Header("Inputs")]
        public string name;
        public string localeKey;
        public int presetNum;
        public MODEL model;
        public COST cost;
        public bool purchased;

        [Serializable]
        public class COST
        {
            [Serializable]
            public enum COST_TYPE
            {
                INGOTS,
                DIAMONDS
            }

            public COST_TYPE costType;
            public int cost;

        }

        [Serializable]
        public enum MODEL
        {
            STAXX,
            VEGETTA,
            WILLYREX,
            WIZARD
        }

    }





    public Character[] characters;

    public UICharacterController charController;


    public Character GetCharacterWithPreset(int value)
    {
        if (characters == null)
            return null;

        for (int i = 0; i < characters.Length; i++)
        {
            if (characters[i].presetNum == value)
                return characters[i];
        }

        return null;
    }

    /// <summary>
    /// Gives a 1-based slot for the first entry with this preset, but only when that entry is among
    /// the first three; later entries and unknown presets give 0. For example, a match at index 1
    /// returns 2.
    /// </summary>
    public int GetPositionWithPreset(int value)
    {
        if (characters == null)
            return 0;

        for (int i = 0; i < characters.Length; i++)
        {
            if (characters[i].presetNum == value)
            {
                if (i < 3)
                    return (i + 1);
                else
                    return 0;
            }
        }

        return 0;
    }


    void Start()
    {
        // Unlike the lookup methods, which return early on null, this loop needs characters to be
        // assigned.
        for (int i = 0; i < characters.Length; i++)
        {
            Character ch = characters[i];
            ch.name = LocaleManager.getLiteral(ch.localeKey);


            string keyString = "COSTUME_" + ch.presetNum;

            string currentValue = Keys.GetString(keyString, string.Empty);
            if (currentValue == string.Empty)
                continue;

            // The decryption key is the fixed prefix plus the same key name. Only the two exact
            // decrypted strings change purchased; any other result keeps the serialized value.
            string value = EncDec.Decrypt(currentValue, "COSTUME_KEY_PLACEHOLDER_" + keyString);

            if (value == "of course")
            {
                ch.purchased = true;
            }
            else if (value == "sorry nope")
            {
                ch.purchased = false;
            }


        }

        charController.selectedTarget = GetPositionWithPreset(GlobalData.currentCharacterPreset);
        charController.actualitzaGui(GetCharacterWithPreset(GlobalData.currentCharacterPreset));
        charController.centerOnTarget();

    }

}
