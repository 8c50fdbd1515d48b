/*
 * Picks a random LuggageType for a size group. It draws from all enum values and draws again until
 * the size part of the name matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LuggageHandler : MonoBehaviour {

    public List<LuggageType> luggageTypes;
    public RandomList<LuggageType> randomLuggageTypes;

    public int luggageTypesLength = Enum.GetValues(typeof(LuggageType)).Length;

    public LuggageHandler() {
        luggageTypes = new List<LuggageType>((LuggageType[])Enum.GetValues(typeof(LuggageType)));
        randomLuggageTypes = new RandomList<LuggageType>(luggageTypes);
    }

    public LuggageType GetRandomLugFromGroup(LuggageGroup luggageGroup) {
        switch (luggageGroup) {
            case LuggageGroup.Big: return TryGetBigLuggageType();
            case LuggageGroup.Small: return TryGetSmallLuggageType();
            default: return LuggageType.black_big;
        }
    }

    LuggageType TryGetBigLuggageType() {
        LuggageType randomLuggage = randomLuggageTypes.GetAny();
        string luggageTypeString = randomLuggage.ToString();
        // Splits on the underscore character and checks the part after the first underscore for
        // big or small. Every enum name therefore needs an underscore, as in black_big.
        string[] splittedString = luggageTypeString.Split("_"[0]);
        if (splittedString[1].Equals("big")) {        
            return randomLuggage;
        }
        // A miss recurses and draws again, so the call returns only once a name of the wanted size
        // is drawn.
        return GetRandomLugFromGroup(LuggageGroup.Big);
    }

    LuggageType TryGetSmallLuggageType() {
        LuggageType randomLuggage = randomLuggageTypes.GetAny();
        string luggageTypeString = randomLuggage.ToString();
        string[] splittedString = luggageTypeString.Split("_"[0]);
        if (splittedString[1].Equals("small")) {
            return randomLuggage;
        }
        return GetRandomLugFromGroup(LuggageGroup.Small);
    }
}
