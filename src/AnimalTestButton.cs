/*
 * A test control that applies the inspector-chosen currentMood to every AirportAnimalFamily on
 * each touch. The families are collected once in Start. The happy, curious and wave moods last 5
 * s. Side and Flip flip their own flags each time they are touched.
 */
using UnityEngine;
using System.Collections.Generic;



public class AnimalTestButton : DispatchingMonoBehaviour
{
    private bool isShowingSide = false;
    public MoodTest currentMood;

    private List<AirportAnimalFamily> animalFamilies;

    public enum MoodTest
    {
        Wave,
        Normal,
        Curious,
        Happy,
        Side,
        Flip
    }

    void Start()
    {
        animalFamilies = new List<AirportAnimalFamily>(UnityObjectHelper.FindObjectsByType<AirportAnimalFamily>());
    }


    void Update()
    {
    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
        switch (currentMood)
        {
            case MoodTest.Curious:
                ShowCuriousFamily();
                break;
            case MoodTest.Happy:
                ShowHappyFamily();
                break;
            case MoodTest.Normal:
                ShowNormalFamily();
                break;
            case MoodTest.Wave:
                ShowWavingFamily();
                break;
            case MoodTest.Side:
                ShowSideFamily();
                break;
            case MoodTest.Flip:
                ShowFlippedFamily();
                break;
        }
    }

    private void ShowCuriousFamily()
    {
        animalFamilies.ForEach(af => af.ShowCuriousFamilyForPeriod(5f));
    }

    /// <summary>
    /// Starts true, so the first Flip shows the left side.
    /// </summary>
    bool isShowingRight = true;

    private void ShowFlippedFamily()
    {
        // Flipping is ignored while isShowingSide is set.
        if (!isShowingSide)
        {
            if (isShowingRight)
            {
                animalFamilies.ForEach(af => af.GetAnimals().ForEach(a => a.ShowLeftSide()));
            }
            else
            {
                animalFamilies.ForEach(af => af.GetAnimals().ForEach(a => a.ShowRightSide()));
            }

            isShowingRight = !isShowingRight;
        }
    }

    private void ShowSideFamily()
    {
        // isShowingSide starts false. The first Side touch therefore hides the side view and sets
        // the flag, and the second touch shows it again.
        if (isShowingSide)
        {
            animalFamilies.ForEach(af => af.GetAnimals().ForEach(a => a.ShowAnimalSide()));
        }
        else
        {
            animalFamilies.ForEach(af => af.GetAnimals().ForEach(a => a.HideAnimalSide()));
        }
        isShowingSide = !isShowingSide;
    }

    private void ShowHappyFamily()
    {
        animalFamilies.ForEach(af => af.ShowHappyFamilyForPeriod(5f));
    }

    private void ShowNormalFamily()
    {
        animalFamilies.ForEach(af => af.ShowNormalFamily());
    }


    private void ShowWavingFamily()
    {
        animalFamilies.ForEach(af => af.ShowWavingFamily(5f));
    }


}
