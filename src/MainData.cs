/*
 * Declares the animal and food enums and shared static state; each Awake replaces the food flag
 * array with a new one of nine false entries.
 */
using UnityEngine;

public class MainData : MonoBehaviour
{

    public enum Animals
    {
        ant,
        bear,
        cow,
        dog,
        elephant,
        frog,
        giraffe,
        horse,
        iguana,
        jellyFish,
        kangaroo,
        lion,
        monkey,
        narwhal,
        octopus,
        pig,
        queenBee,
        rabbit,
        snake,
        turtle,
        urial,
        vulture,
        whale,
        xrayfish,
        yak,
        zebra
    }

    public enum Foods
    {
        banana,
        flower,
        mouse,
        mosquito,
        meat,
        leaf,
        carrot,
        grass,
        banana2
    }

    public enum objectType
    {
        animal,
        food
    }

    public GameObject[] foodObj;

    /// <summary>
    /// Static, so every instance shares it and its values persist until the next Awake reallocates
    /// it; it has as many slots as Foods has members.
    /// </summary>
    public static bool[] foodActive;

    public static int frogAnimCount;

    public GameObject[] mosquitoObj;

    private void Awake()
    {
        foodActive = new bool[9];

        // A new bool array already starts all false, so this loop repeats that default.
        for (int i = 0; i < 9; i++)
        {
            foodActive[i] = false;    //Set food items Not Active.
        }

    }
}
