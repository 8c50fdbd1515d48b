/*
 * Holds the difficulty level, which runs from one to three, along with the animal count and belt
 * speed tied to it. Each level change moves the animal count by one within its bounds and the belt
 * speed by 0.2, and writes the new speed into the scene's LuggageBand so the belt texture scrolls
 * at that rate.
 */
using UnityEngine;

public class DifficultyHandler : DispatchingMonoBehaviour {

    LuggageBand luggageBand;

    public int difficultyLevel = 1;

    private int minDifficultyLevel = 1;
    private int maxDifficultyLevel = 3;

    public int amountOfAnimals = 3;
    public int minAmountOfAnimals = 2;
    public int maxAmountOfAnimals = 4;

    public float rotatingBandSpeed = 0.5f;
    public float minRotatingBandSpeed = 0.5f;

    void Start () {
        luggageBand = UnityObjectHelper.FindObjectByType<LuggageBand>();
        // Starts from the belt's own rate, so the 0.2 steps build on the scene value rather than
        // on the field default.
        rotatingBandSpeed = luggageBand.offsetRate;
    }

    void Update () {

    }

    public void IncreaseLevel() {
        if (difficultyLevel < maxDifficultyLevel) {
            difficultyLevel ++;
            IncreaseAmountOfAnimals();
            // Speed has no bound of its own; only the level cap stops it. From a rate of 0.5,
            // levels two and three give 0.7 and 0.9.
            rotatingBandSpeed += 0.2f;
            luggageBand.offsetRate = rotatingBandSpeed;            
        }
    }

    public void DecreaseLevel() {
        // At level one the level drops to zero and is clamped back to one, but the animal count
        // and the speed below still decrease.
        if (difficultyLevel >= minDifficultyLevel) {
            difficultyLevel --;
            if (difficultyLevel < minDifficultyLevel) {      
              difficultyLevel = minDifficultyLevel;
            }
            DecreaseAmountOfAnimals();
            DecreaseBandSpeed();
        }
    }

    public void IncreaseAmountOfAnimals() {
        if (amountOfAnimals < maxAmountOfAnimals) {
            amountOfAnimals ++;
        }
    }

    public void DecreaseAmountOfAnimals() {
        if (amountOfAnimals > minAmountOfAnimals) {
            amountOfAnimals --;
        } else { amountOfAnimals = minAmountOfAnimals; }
    }

    public void DecreaseBandSpeed() {
        // Only a speed above the minimum is reduced, to no less than the minimum, and pushed to the
        // belt; otherwise it is reset to the minimum.
        if (rotatingBandSpeed > minRotatingBandSpeed) {
            rotatingBandSpeed = Mathf.Max(rotatingBandSpeed - 0.2f, minRotatingBandSpeed);
            luggageBand.offsetRate = rotatingBandSpeed;
        } else { rotatingBandSpeed = minRotatingBandSpeed; }
    }
}
