using UnityEngine;

/// <summary>
/// A food card's object: while its card is shown, its food counts as active in MainData.foodActive.
/// </summary>
public class FoodItem : MonoBehaviour
{
    public MainData.Foods food;

    void OnEnable()
    {
        MainData.foodActive[(int)food] = true;
    }

    void OnDisable()
    {
        MainData.foodActive[(int)food] = false;
    }
}
