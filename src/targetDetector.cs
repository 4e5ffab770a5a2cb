using UnityEngine;
/// <summary>
/// Drives the detected flag on the AnimalsAI3 under each child's first child. The ants drive
/// the first three children; any other type drives only the first.
/// </summary>
public class targetDetector : MonoBehaviour
{
    public int animalType;
    AnimalsAI3 AI;
    AnimalsAI3 AI2;
    AnimalsAI3 AI3;
    // Start is called before the first frame update
    void Start()
    {
        if (animalType == (int)MainData.Animals.ant)
        {
            // For the ants, three children are required, each with a child that holds
            // AnimalsAI3.
            AI2 = transform.GetChild(1).GetChild(0).GetComponent<AnimalsAI3>();
            AI3 = transform.GetChild(2).GetChild(0).GetComponent<AnimalsAI3>();
        }
        AI = transform.GetChild(0).GetChild(0).GetComponent<AnimalsAI3>();
        
    }
    /// <summary>
    /// OnTriggerStay fires on every physics step, so detected keeps being set while the food stays
    /// inside.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "food")
        {
            if (animalType == (int)MainData.Animals.ant)
            {
                AI2.detected = true;
                AI3.detected = true;
            }
            AI.detected = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "food")
        {
            if (animalType == (int)MainData.Animals.ant)
            {
                AI2.detected = false;
                AI3.detected = false;
                
            }
            AI.detected = false;
        }
    }


}
